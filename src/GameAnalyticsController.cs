/*
 * Records gameplay and economy analytics. Most static methods read the AnalyticsData record
 * through DBProvider, update counters, write it back, flag AnalyticsGeneralParamsCollector and
 * often send an Amplitude event through logEvent. Callers set the static gainedReasonType or
 * spentReasonType before a currency call, and the soft methods and spendHardCurrency clear it
 * after logging. As a component it persists across scenes and handles session start, session end,
 * pause changes and car fight results, keeping session time and game counts in static fields.
 * Mission counters are zeroed by destinationSelected, raised by startCarFight and defenseLog, and
 * reported by destinationReached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameAnalyticsController : MonoBehaviour
{
	/// <summary>
	/// MinValue means no session has started, and onSessionEnd and onApplicationChangePauseState
	/// skip time accounting while it holds.
	/// </summary>
	private static DateTime m_startSessionTime = DateTime.MinValue;
	
	/// <summary>
	/// Session seconds and the played and won game counts reported at session end; nothing in this
	/// class resets them, so they keep growing across every session in the running process.
	/// </summary>
	private static int m_sessionTime = 0;
	private static int m_gamesPlayed = 0;
	private static int m_gamesWin = 0;

	/// <summary>
	/// Callers set these just before an add or spend call to tag its reason; the soft add methods
	/// and both spend methods reset the matching field to NONE after logging, so a reason covers
	/// one call only.
	/// </summary>
	public static GainedReasonType gainedReasonType = GainedReasonType.NONE;
	public static SpentReasonType spentReasonType = SpentReasonType.NONE;
	
	/// <summary>
	/// Sent as the from parameter by storeOpened, and stays Unknown until rememberLastGameScene is
	/// called.
	/// </summary>
	private static string m_lastGameScene = "Unknown";

	/// <summary>
	/// Lower-cased into the type parameter of resource gain events, so CARGO_AMMO is sent as
	/// cargo_ammo.
	/// </summary>
	public enum AnalyticsResourceType
	{
		PARTS,
		VEHICLES,
		CREW,
		CARGO_AMMO,
		CARGO_MEDS,
		CARGO_FOOD
	}

	public enum GainedReasonType
	{
		NONE,
		INITIAL,
		PURCHASE,
		MISSION_REWARD,
		PAID,
		ATTACK_REWARD,
		SELL_PARTS,
		TRADE,
		DEFENSE_REWARD
	}
	
	/// <summary>
	/// Lower-cased by resourceGainReasonToString, so CARFIGHT_REWARD is sent as carfight_reward.
	/// </summary>
	public enum ResourceGainReason
	{
		NONE,
		MISSION_INIT,
		MISSION_REWARD,
		CHEST,
		EXCHANGE,
		CARFIGHT_REWARD
	}
	
	public enum SpentReasonType
	{
		NONE,
		SOFT_PURCHASE,
		CHEST_SPEEDUP,
		ARRIVE_NOW,
		VEHICLE_UPGRADE,
		UPGRADE_SKIP,
		VEHICLE_REPAIR,
		CREW_UPGRADE,
		REFUEL,
		FUSE,
		TAX
	}
	
	/// <summary>
	/// Joins the three enum names with underscores, so SHOP, IAP and SUCCESS give SHOP_IAP_SUCCESS.
	/// It then clears the Amplitude user properties and sets them from the current general params,
	/// so every event carries a fresh snapshot.
	/// </summary>
	public static void logEvent(Analytics.GeneralType generalType, Analytics.PartType partType, Analytics.EventType eventType, Dictionary<string, object> parameters)
	{
		string eventName = generalType.ToString() + "_" + partType.ToString() + "_" + eventType.ToString();
		Dictionary<string, object> dictionary = AnalyticsGeneralParamsCollector.getGeneralParams();

		Amplitude.Instance.clearUserProperties();
		Amplitude.Instance.setUserProperties(dictionary);

		Amplitude.Instance.logEvent(eventName, parameters);
	}

	/// <summary>
	/// Same as the overload above, but the event is sent without parameters.
	/// </summary>
	public static void logEvent(Analytics.GeneralType generalType, Analytics.PartType partType, Analytics.EventType eventType)
	{
		string eventName = generalType.ToString() + "_" + partType.ToString() + "_" + eventType.ToString();
		Dictionary<string, object> dictionary = AnalyticsGeneralParamsCollector.getGeneralParams();

		Amplitude.Instance.clearUserProperties();
		Amplitude.Instance.setUserProperties(dictionary);

		Amplitude.Instance.logEvent(eventName);
	}
	
	/// <summary>
	/// Stores the login time in ToBinary form, which sessionStart reads back with FromBinary. It
	/// then logs the first launch and the player's current hard and soft balances as free initial
	/// income.
	/// </summary>
	public static void firstTimeLaunch()
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Last_time_login = DateTime.Now.ToBinary();
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent(Analytics.GeneralType.LAUNCH, Analytics.PartType.FIRST, Analytics.EventType.TIME);
		
		User user = UserDBHelper.getPlayerData();
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.HARD, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", user.HardCurrency}, {"reason", "initial"}, {"type", "free"}});
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.SOFT, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", user.SoftCurrency}, {"reason", "initial"}, {"type", "free"}});
	}

	/// <summary>
	/// Adds the USD price to lifetime spend and stores the purchase time as ticks, together with
	/// its price. spendHardCurrency compares against that time to spot spending within five minutes
	/// of a purchase.
	/// </summary>
	public static void spendRealMoney(InAppItem inAppItem)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Money_spent += inAppItem.PriceUSD;
		analyticsData.Number_of_purchases++;
		analyticsData.Shop_last_puchase_time = DateTime.Now.Ticks;
		analyticsData.Shop_last_purchase_price_usd = inAppItem.PriceUSD;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.SHOP, Analytics.PartType.IAP, Analytics.EventType.SUCCESS, new Dictionary<string, object> () {{"pack", inAppItem.GooglePlayId}, {"price", inAppItem.PriceUSD}});
	}

	/// <summary>
	/// Free soft income raises both lifetime totals and the free balance, which spendSoftCurrency
	/// drains before the paid one.
	/// </summary>
	public static void addFreeSoftCurrency(int value)
	{				
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_free_soft_got += value;
		analyticsData.Total_soft_got += value;
		analyticsData.Current_free_soft += value;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.SOFT, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", value}, {"reason", gainedReasonToString(gainedReasonType)}, {"type", "free"}});
		gainedReasonType = GainedReasonType.NONE;
	}	
	
	/// <summary>
	/// Same bookkeeping as the free variant, but into the paid total and paid balance, with the
	/// event type paid.
	/// </summary>
	public static void addPurchasedSoftCurrency(int value)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_paid_soft_got += value;
		analyticsData.Total_soft_got += value;
		analyticsData.Current_paid_soft += value;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.SOFT, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", value}, {"reason", gainedReasonToString(gainedReasonType)}, {"type", "paid"}});
		gainedReasonType = GainedReasonType.NONE;
	}
	
	/// <summary>
	/// Takes the cost from the free balance first and the rest from the paid balance. The type
	/// becomes paid whenever the free balance could not cover the whole cost.
	/// </summary>
	public static void spendSoftCurrency(int value)
	{
		string type = "free";
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_soft_spent += value;
		analyticsData.Number_of_soft_purchases++;
		if (analyticsData.Current_free_soft >= value) {
			analyticsData.Current_free_soft -= value;
		} else {
			// Example: free 30, paid 100, spend 50 gives d = 20, free 0, paid 80, and type paid.
			int d = value - analyticsData.Current_free_soft;
			analyticsData.Current_free_soft = 0;
			analyticsData.Current_paid_soft -= d;
			type = "paid";
		}
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.SOFT, Analytics.EventType.SPENT, new Dictionary<string, object> () {{"value", value}, {"reason", spentReasonToString(spentReasonType)}, {"type", type}});
		spentReasonType = SpentReasonType.NONE;
	}	

	/// <summary>
	/// The reason is fixed as mission_reward here; gainedReasonType is neither read nor cleared.
	/// </summary>
	public static void addFreeHardCurrency(int value)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_free_hard_got += value;
		analyticsData.Total_hard_got += value;
		analyticsData.Current_free_hard += value;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.HARD, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", value}, {"reason", "mission_reward"}, {"type", "free"}});
	}
	
	/// <summary>
	/// The reason is fixed as purchase here; gainedReasonType is neither read nor cleared.
	/// </summary>
	public static void addPurchasedHardCurrency(int value)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_paid_hard_got += value;
		analyticsData.Total_hard_got += value;
		analyticsData.Current_paid_hard += value;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.HARD, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", value}, {"reason", "purchase"}, {"type", "paid"}});
	}
	
	/// <summary>
	/// Splits the cost between the free and paid hard balances the same way spendSoftCurrency does,
	/// logs the spend, and then checks the time of the last in-app purchase.
	/// </summary>
	public static void spendHardCurrency(int value)
	{
		string type = "free";
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_hard_spent += value;
		analyticsData.Number_of_hard_purchases++;
		if (analyticsData.Current_free_hard >= value) {
			analyticsData.Current_free_hard -= value;
		} else {
			int d = value - analyticsData.Current_free_hard;
			analyticsData.Current_free_hard = 0;
			analyticsData.Current_paid_hard -= d;
			type = "paid";
		}
		
		logEvent (Analytics.GeneralType.CURRENCY, Analytics.PartType.HARD, Analytics.EventType.SPENT, new Dictionary<string, object> () {{"value", value}, {"reason", spentReasonToString(spentReasonType)}, {"type", type}});
		// The stored ticks come from spendRealMoney. Once they are zeroed, new DateTime(0) lies
		// far in the past, so no spend is reported after IAP until the next purchase.
		DateTime lastIAPSpent = new DateTime (analyticsData.Shop_last_puchase_time);
		TimeSpan timeSpan = DateTime.Now - lastIAPSpent;
		// Only a spend within 300 seconds of the last purchase is reported. Zeroing the time and
		// price afterwards limits the report to the first such spend.
		if (timeSpan.TotalSeconds < 5 * 60) {
			// spentReasonType still holds the caller's reason here, because it is reset only at
			// the end of the method.
			logEvent (Analytics.GeneralType.SHOP, Analytics.PartType.IAP, Analytics.EventType.SPENT_AFTER_IAP, new Dictionary<string, object> () {{"reason", spentReasonToString(spentReasonType)}, {"time_passed", timeSpan.TotalSeconds}, {"price", analyticsData.Shop_last_purchase_price_usd}});
			
			analyticsData.Shop_last_puchase_time = 0;
			analyticsData.Shop_last_purchase_price_usd = 0;
		}
		
		// The record is written after both events, so the zeroed purchase fields are saved
		// together with the new balances.
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		spentReasonType = SpentReasonType.NONE;
	}	
	
	public static void rememberLastGameScene(string lastGameScene)
	{
		m_lastGameScene = lastGameScene;
	}
	
	public static void resourceGained(AnalyticsResourceType resourceType, ResourceGainReason reason, int value)
	{
		logEvent (Analytics.GeneralType.RESOURCE, Analytics.PartType.GAINED, Analytics.EventType.RECEIVED, new Dictionary<string, object> () {{"value", value}, {"reason", resourceGainReasonToString(reason)}, {"type", analyticsResourceTypeToString(resourceType)}});
	}
	
	/// <summary>
	/// Only ammo, food and medicines map to an analytics type; any other cargo type logs nothing.
	/// </summary>
	public static void cargoResourceGained(ResourceType cargoType, ResourceGainReason reason, int value)
	{
		switch (cargoType) {
			case ResourceType.AMMO: resourceGained(AnalyticsResourceType.CARGO_AMMO, reason, value); break;
			case ResourceType.FOOD: resourceGained(AnalyticsResourceType.CARGO_FOOD, reason, value); break;
			case ResourceType.MEDICINES: resourceGained(AnalyticsResourceType.CARGO_MEDS, reason, value); break;
		}
	}
	
	/// <summary>
	/// Parts report their quantity, while a vehicle or crew reward counts as one. Any other reward
	/// type logs nothing.
	/// </summary>
	public static void rewardResourceGained(UserDBHelper.RewardData rewardData, ResourceGainReason reason)
	{
		switch(rewardData.type)
		{
			case UserDBHelper.RewardData.Type.COMMON_PARTS:
			case UserDBHelper.RewardData.Type.SPECIAL_PARTS:
				resourceGained(AnalyticsResourceType.PARTS, reason, rewardData.qty);
				break;
		
			case UserDBHelper.RewardData.Type.VEHICLE:
				resourceGained(AnalyticsResourceType.VEHICLES, reason, 1);
				break;
				
			case UserDBHelper.RewardData.Type.CREW:
				resourceGained(AnalyticsResourceType.CREW, reason, 1);
				break;
		}
	}
	
	public static void storeOpened()
	{
		// Reports the scene last stored by rememberLastGameScene, or Unknown if none was stored.
		logEvent (Analytics.GeneralType.SHOP, Analytics.PartType.BUTTON, Analytics.EventType.CLICK, new Dictionary<string, object> () {{"from", m_lastGameScene}});
	}
	
	/// <summary>
	/// Zeroes the per-mission attack and defense counters that destinationReached reports, so each
	/// destination counts from 0.
	/// </summary>
	public static void destinationSelected(User userData)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Mission_defense_counter = 0;
		analyticsData.Mission_attack_counter = 0;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData); 
		
		logEvent (Analytics.GeneralType.MISSION, Analytics.PartType.DESTINATION, Analytics.EventType.START, new Dictionary<string, object> () {{"mission", userData.AreaId.ToString()}});
	}
	
	/// <summary>
	/// Reads the record only to report the mission counters; nothing is written.
	/// </summary>
	public static void destinationReached(User userData)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		
		logEvent (Analytics.GeneralType.MISSION, Analytics.PartType.DESTINATION, Analytics.EventType.FINISH, new Dictionary<string, object> () {{"mission", userData.AreaId.ToString()}, {"attack", analyticsData.Mission_attack_counter}, {"defense", analyticsData.Mission_defense_counter}});
	}
	
	/// <summary>
	/// Only adds to the stored per-mission defense counter; no event is sent and the collector is
	/// not flagged.
	/// </summary>
	public static void defenseLog(int number)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Mission_defense_counter += number;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
	}
	
	/// <summary>
	/// Counts the fight in the lifetime and per-mission attack totals and in the static games
	/// played count reported at session end.
	/// </summary>
	public static void startCarFight()
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_attacks++;
		analyticsData.Mission_attack_counter++;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		m_gamesPlayed++;
	}
	
	/// <summary>
	/// Called from onCarFightFinished when the defense won.
	/// </summary>
	public static void defeatCarFight()
	{		
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Total_defeats++;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
	}
	
	/// <summary>
	/// Only raises the static win count reported at session end; the record is unchanged.
	/// </summary>
	public static void winCarFight()
	{
		m_gamesWin++;
	}
	
	/// <summary>
	/// Builds a text summary of the filled convoy slots as name:level pairs, such as {A:2; B:5},
	/// skipping slots whose elementId is -1. An empty convoy gives {}; count only decides when a
	/// separator is needed.
	/// </summary>
	public static void updateConvoySetup()
	{
		Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, UserDBHelper.userId);
		ConvoyData convoyData = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
		string str = "{";
		int count = 0;
		foreach (ConvoyData.SlotData data in convoyData.vehicleIdElements)
		{
			if (data.elementId != -1) {
				if (count != 0) {
					str += "; ";
				}
				
				VehicleUnion vehicle = GarageDBHelper.getVehicleData(0, data.elementId);
				str += vehicle.Name;
				str += ":";
				str += vehicle.Level.ToString();
				++count;
			}
		}
		str += "}";
		
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Vehicles_in_convoy = str;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData); 
		AnalyticsGeneralParamsCollector.isChanged = true;
	}
	
	/// <summary>
	/// Stores the size of the unfiltered open vehicles list.
	/// </summary>
	public static void updateUnlockedVehiclesCount()
	{
		List<VehicleUnion> vehicles = GarageDBHelper.getOpenVehiclesData(UserDBHelper.userId, GarageFilter.FilterType.NONE);
		
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Vehicles_unlocked = vehicles.Count;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData); 
		AnalyticsGeneralParamsCollector.isChanged = true;
	}
	
	/// <summary>
	/// Stores the size of the open crew list.
	/// </summary>
	public static void updateUnlockedCrewCount()
	{
		List<CrewUnion> crewz = GarageDBHelper.getOpenCrewData(UserDBHelper.userId);
		
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Mercs_unlocked = crewz.Count;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData); 
		AnalyticsGeneralParamsCollector.isChanged = true;
	}
	
	public static void missionsCompleted(int areaId, string reason, int tradeQty, int maxTradeQty)
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Missions_completed++;
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;

		// Float division turns 3 of 4 into 0.75. ToString uses the current culture's decimal
		// separator, and a maxTradeQty of 0 gives Infinity or NaN instead of an exception.
		float completion = (float)tradeQty / (float)maxTradeQty;
		logEvent (Analytics.GeneralType.MISSION, Analytics.PartType.COMPLETED, Analytics.EventType.FINISH, new Dictionary<string, object> () {{"mission", areaId.ToString()}, {"reason", reason}, {"completion", completion.ToString()}});
	}

	/// <summary>
	/// A suspended fight is reported as suspended with out_of_time 0. Otherwise out_of_time is 1
	/// when time ran out, and the reason is fail for DEFENSE_WIN, won for ATTACK_WIN and empty for
	/// any other status.
	/// </summary>
	public static void carFightFinish(GameFinishEvent e, int rivalLevel, int starsCount, bool isSuspended)
	{
		int isTimeFinish = 0;
		string result = string.Empty;

		if (isSuspended) {
			result = "suspended";
		} else {
			if (e.reason == GameFinishEvent.GameFinishReason.TIMEIS_OUT) {
				isTimeFinish = 1;
			}

			if (e.status == CarFightModel.GameStatus.DEFENSE_WIN) {
				result = "fail";
			} else if (e.status == CarFightModel.GameStatus.ATTACK_WIN) {
				result = "won";
			}
		}
		
		int num_of_vehicles_destroyed = 0;
		string vehicles_destroyed = "{";
		
		List<VehicleUnion> vehicles = GarageDBHelper.getOpenVehiclesData(0, GarageFilter.FilterType.NONE);
		Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
		ConvoyData data = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
		// A vehicle counts as destroyed only if it is broken and also sits in a convoy slot. A
		// separator is added once the text already holds an entry.
		vehicles.ForEach(delegate(VehicleUnion obj) {
			if (obj.IsBroken == 1) {
				int i = data.vehicleIdElements.FindIndex(x => x.elementId == obj.Id);
				if (i != -1) {
					if (vehicles_destroyed != "{") {
						vehicles_destroyed += "; ";
					}
					
					vehicles_destroyed += obj.Name;
					vehicles_destroyed += ":";
					vehicles_destroyed += obj.Level.ToString();
					++num_of_vehicles_destroyed;
				}			
			}
		});
		vehicles_destroyed += "}";
		
		logEvent (Analytics.GeneralType.PVP, Analytics.PartType.PVE, Analytics.EventType.END, new Dictionary<string, object> () {{"type", "attack"}, {"rival_level", rivalLevel}, {"out_of_time", isTimeFinish}, {"reason", result}, {"result", starsCount}, {"num_of_vehicles_destroyed", num_of_vehicles_destroyed}, {"vehicles_destroyed", vehicles_destroyed}});
	}

	public static string resourceGainReasonToString(ResourceGainReason reason)
	{
		return reason.ToString().ToLower();
	}
	
	public static string analyticsResourceTypeToString(AnalyticsResourceType resourceType)
	{
		return resourceType.ToString().ToLower();
	}

	/// <summary>
	/// Explicit mapping to the reason strings that are sent; any value outside the enum falls back
	/// to none.
	/// </summary>
	public static string gainedReasonToString(GainedReasonType reason)
	{
		switch (reason) {
			case GainedReasonType.ATTACK_REWARD: return "attack_reward";
			case GainedReasonType.INITIAL: return "initial";
			case GainedReasonType.MISSION_REWARD: return "mission_reward";
			case GainedReasonType.NONE: return "none";
			case GainedReasonType.PAID: return "paid";
			case GainedReasonType.PURCHASE: return "purchase";
			case GainedReasonType.SELL_PARTS: return "sell_parts";
			case GainedReasonType.TRADE: return "trade";
			case GainedReasonType.DEFENSE_REWARD: return "defence_reward";
			default: return "none";
		}
	}

	/// <summary>
	/// Explicit mapping to the reason strings that are sent; any value outside the enum falls back
	/// to none.
	/// </summary>
	public static string spentReasonToString(SpentReasonType reason)
	{
		switch (reason) {
			case SpentReasonType.ARRIVE_NOW: return "arrive_now";
			case SpentReasonType.CHEST_SPEEDUP: return "chest_speedup";
			case SpentReasonType.CREW_UPGRADE: return "crew_upgrade";
			case SpentReasonType.NONE: return "none";
			case SpentReasonType.SOFT_PURCHASE: return "soft_purchase";
			case SpentReasonType.VEHICLE_REPAIR: return "vehicle_repair";
			case SpentReasonType.VEHICLE_UPGRADE: return "vehicle_udgrade";
			case SpentReasonType.UPGRADE_SKIP: return "upgrade_skip";
			case SpentReasonType.REFUEL: return "refuel";
			case SpentReasonType.FUSE: return "fuse";
			case SpentReasonType.TAX: return "tax";
			default: return "none";
		}
	}

	/// <summary>
	/// Keeps this object alive across scene loads, so its event handlers stay registered.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (this);
	}

	void OnEnable()
	{
		// Removing the handlers first means a repeated enable does not leave them registered
		// twice.
		unsubscribe();
		subscribe();
	}

	void OnDisable()
	{
		unsubscribe();
	}	
	
	public void subscribe()
	{
		EventManager.Instance.AddListener<AnalyticsGameEvent.SessionStart>(onSessionStart);
		EventManager.Instance.AddListener<AnalyticsGameEvent.SessionEnd>(onSessionEnd);
		EventManager.Instance.AddListener<AnalyticsGameEvent.ApplicationChangePauseState>(onApplicationChangePauseState);
		EventManager.Instance.AddListener<GameFinishEvent>(onCarFightFinished);
	}
	
	public void unsubscribe()
	{
		EventManager.Instance.RemoveListener<AnalyticsGameEvent.SessionStart>(onSessionStart);
		EventManager.Instance.RemoveListener<AnalyticsGameEvent.SessionEnd>(onSessionEnd);
		EventManager.Instance.RemoveListener<AnalyticsGameEvent.ApplicationChangePauseState>(onApplicationChangePauseState);
		EventManager.Instance.RemoveListener<GameFinishEvent>(onCarFightFinished);
	}
	
	/// <summary>
	/// Sets the start time used by the pause and end handlers, then counts the session.
	/// </summary>
	private void onSessionStart(AnalyticsGameEvent.SessionStart e)
	{
		m_startSessionTime = DateTime.Now;
		
		sessionStart();
	}
	
	/// <summary>
	/// Only when a start time is set does it add the elapsed whole seconds (12.9 s counts as 12) to
	/// the stored and static totals. It then moves the start to now, so a later pause or end does
	/// not count the same span again. The end event is logged either way.
	/// </summary>
	private void onSessionEnd(AnalyticsGameEvent.SessionEnd e)
	{	
		if (m_startSessionTime != DateTime.MinValue)
		{
			DateTime now = DateTime.Now;
			TimeSpan timeSpent = now - m_startSessionTime;
			AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
			analyticsData.Total_time_played += (int) timeSpent.TotalSeconds;
			m_sessionTime += (int) timeSpent.TotalSeconds;
			DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
			AnalyticsGeneralParamsCollector.isChanged = true;
			AnalyticsGeneralParamsCollector.resetTotalTimePlayed();
			m_startSessionTime = now;
		}
		
		logEvent (Analytics.GeneralType.GAME, Analytics.PartType.SESSION, Analytics.EventType.END, new Dictionary<string, object> () {{"session_time", m_sessionTime}, {"games_played", m_gamesPlayed}, {"games_won", m_gamesWin}});
	}
	
	/// <summary>
	/// On pause, it banks the time since the last start the same way onSessionEnd does. On resume,
	/// it moves the start to now, so paused time is not counted. SessionAnalyticsObserver raises
	/// this before SessionEnd on pause, so that end handler adds almost nothing.
	/// </summary>
	private void onApplicationChangePauseState(AnalyticsGameEvent.ApplicationChangePauseState e)
	{
		if (m_startSessionTime != DateTime.MinValue)
		{		
			DateTime now = DateTime.Now;
			
			if (e.isPaused) {
				TimeSpan timeSpent = now - m_startSessionTime;
				
				AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
				analyticsData.Total_time_played += (int) timeSpent.TotalSeconds;
				m_sessionTime += (int) timeSpent.TotalSeconds;
				DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
				AnalyticsGeneralParamsCollector.isChanged = true;
				
				AnalyticsGeneralParamsCollector.resetTotalTimePlayed();
				
				m_startSessionTime = now;
			} else {
				m_startSessionTime = now;
			}
		}
	}
	
	/// <summary>
	/// Counts a session and raises Days_after_install when the last login was on a different day of
	/// the year, or was never stored (0). It then stamps the current login.
	/// </summary>
	private void sessionStart()
	{
		AnalyticsData analyticsData = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
		analyticsData.Session++;
		if (analyticsData.Last_time_login != 0) {
			if (DateTime.FromBinary(analyticsData.Last_time_login).DayOfYear != DateTime.Now.DayOfYear) {
				analyticsData.Days_after_install++;
			}
		} else {
			analyticsData.Days_after_install++;
		}
		analyticsData.Last_time_login = DateTime.Now.ToBinary();
		DBProvider.instance<I_DBProvider>().updateRowValue(analyticsData);
		AnalyticsGeneralParamsCollector.isChanged = true;
		
		logEvent (Analytics.GeneralType.GAME, Analytics.PartType.SESSION, Analytics.EventType.START, new Dictionary<string, object>(){ {"push", string.Empty} });
	}
	
	/// <summary>
	/// Any status other than DEFENSE_WIN counts as a win.
	/// </summary>
	private void onCarFightFinished(GameFinishEvent e)
	{
		if (e.status == CarFightModel.GameStatus.DEFENSE_WIN)
		{
			defeatCarFight();
		}
		else
		{
			winCarFight();
		}
	}
}
