/*
 * Static helper over the map database that reads map points, roads, cities, markets, gas stations,
 * blockades and areas through DBProvider, and moves the player's convoy along roads.
 * setDestination charges the road's gas, saves the player onto the road, clears the cached rival
 * positions and fills the road with rival users. Rival positions are then rebuilt lazily on the
 * next read of rivalPositions, seeded from each rival's ids. aimRandomBotToUser locks one eligible
 * bot onto a user, and reachDestination or tryToSkipRoad end the trip. Changes are written with
 * updateRowValue and announced through EventManager events.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

public class MapDBHelper
{
	private static float m_gasDeltaTime = 0f;
	public static float gasDeltaTime
	{
		get
		{
			return m_gasDeltaTime;
		}
		set
		{
			m_gasDeltaTime = value;
		}
	}

	/// <summary>
	/// setDestination resets this to zero when a new trip starts.
	/// </summary>
	private static float m_positionDeltaTime = 0f;
	public static float positionDeltaTime
	{
		get
		{
			return m_positionDeltaTime;
		}
		set
		{
			m_positionDeltaTime = value;
		}
	}

	/// <summary>
	/// Cache of rival positions keyed by bot Id: x is a signed sideways offset and y is the
	/// distance along the road, both in the units of the Road_RivalGeneration config values.
	/// </summary>
	private static Dictionary<int, Vector2> m_rivalPositions = new Dictionary<int, Vector2>();
	public static Dictionary<int, Vector2> rivalPositions
	{
		get
		{
			// Positions are rebuilt only while the cache is empty and the player is on a road
			// (DestinationId not -1). If generation returns nothing, the next read tries again.
			if(m_rivalPositions.Count == 0
					&& UserDBHelper.getPlayerData().DestinationId != -1)
			{
				m_rivalPositions = generateRivalPositions();
			}
			return m_rivalPositions;
		}
		set
		{
			m_rivalPositions = value;
		}
	}

	/// <summary>
	/// Range(0,2) on ints yields 0 or 1, so the result is -1 or +1.
	/// </summary>
	private static int randomSign()
	{
		return UnityEngine.Random.Range(0,2) * 2 - 1;
	}

	/// <summary>
	/// Returns false if the point lies within 2 units of any stored point. An empty dictionary
	/// always gives true.
	/// </summary>
	private static bool checkNoOverlap(Dictionary<int, Vector2> list, Vector2 newPoint)
	{
		float MINDist = 2;
		foreach(KeyValuePair<int, Vector2> p in list)
		{
			if((p.Value - newPoint).magnitude < MINDist)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Places each bot on the player's current road at a random spot. Returns an empty dictionary
	/// if the player's location and destination share no road.
	/// </summary>
	private static Dictionary<int, Vector2> generateRivalPositions()
	{
		float minRadius = ConfigDBHelper.Road_RivalGenerationMinRadius;
		float maxRadius = ConfigDBHelper.Road_RivalGenerationMaxRadius;
		float rivalGenerationRoad = ConfigDBHelper.Road_RivalGenerationDistance;

		Dictionary<int, Vector2> result = new Dictionary<int, Vector2>();
		User user = UserDBHelper.getPlayerData();
		List<Bot> bots = findBotsOnRoad(user.LocationId, user.DestinationId);

		MapRoad road = findRoad(user.LocationId, user.DestinationId);
		if(road == null)
		{
			return new Dictionary<int, Vector2>();
		}

		foreach(Bot bot in bots)
		{
			User rivalUser = UserDBHelper.getPlayerDataById(bot.UserId);

			// Reseeding from the rival's Id plus LocationId plus DestinationId makes the same
			// rival get the same draws on the same road. It also resets Unity's shared generator
			// for every later Random call.
			UnityEngine.Random.InitState(rivalUser.Id + rivalUser.LocationId + rivalUser.DestinationId);
			int num_of_tries = 100;
			Vector3 randomPoint = new Vector3();

			//Find free space to spawn new enemy
			do{
				float rad = UnityEngine.Random.Range(minRadius, maxRadius) * randomSign();
				float pos = UnityEngine.Random.Range(0.0f, rivalGenerationRoad);
				// The Vector3 has z = 0 and is stored as a Vector2, so only x and y are kept.
				randomPoint = new Vector3(rad, ConfigDBHelper.Road_RivalGenerationOffset + pos);
				Debug.Log("Dist: " + rad + " Pos: " + pos);
				num_of_tries--;
			} while(num_of_tries > 0 && !checkNoOverlap(result, randomPoint));
			// After 100 failed tries the last candidate is added anyway, even if it lies closer
			// than 2 units to another rival.
			Debug.Log("Point accepted " + num_of_tries);
			result.Add(bot.Id, randomPoint);
		}
		return result;
	}

	/// <summary>
	/// updateBot raises this event with targetUserId -1, and aimRandomBotToUser raises it with the
	/// aimed user's id.
	/// </summary>
	public class BotUpdatedEvent : GameEvent
	{
		public int botId;
		public int targetUserId;
	}

	#region "Original methods for DB"

	public static List<MapPoint> getMapPoints()
	{
		return DBProvider.instance<I_MapDBProvider>().getMapPoints();
	}

	public static List<MapRoad> getMapRoads()
	{
		return DBProvider.instance<I_MapDBProvider>().getMapRoads();
	}

	public static List<CapitalCity> getCapitalCities()
	{
		return DBProvider.instance<I_MapDBProvider>().getCapitalCities();
	}

	public static List<BlackMarket> getBlackMarkets()
	{
		return DBProvider.instance<I_MapDBProvider>().getBlackMarkets();
	}

	public static List<GasStation> getGasStations()
	{
		return DBProvider.instance<I_MapDBProvider>().getGasStations();
	}

	public static List<Blockade> getBlockades()
	{
		return DBProvider.instance<I_MapDBProvider>().getBlockades();
	}

	public static User getUser()
	{
		return UserDBHelper.getPlayerData();
	}

	public static Bot getBotWithId(int id)
	{
		return DBProvider.instance<I_MapDBProvider>().getBotWithId(id);
	}

	#endregion "Original methods for DB"

	#region "AREAS"

	public static List<Area> getAreas()
	{
		return DBProvider.instance<I_MapDBProvider>().getAreas();
	}

	public static Area getArea(int id)
	{
		return DBProvider.instance<I_MapDBProvider>().getArea(id);
	}

	public static Area getAreaByCapitalCityId(int capitalCityId)
	{
		return DBProvider.instance<I_MapDBProvider>().getAreaByCapitalCityId(capitalCityId);
	}

	#endregion "AREAS"

	#region "Road"

	/// <summary>
	/// Considers only bots on the given road that have no target yet, are far from regeneration and
	/// are near the convoy. It picks one at random, sets its target and aiming time, saves it and
	/// raises BotUpdatedEvent. Nothing happens if no bot qualifies.
	/// </summary>
	public static void aimRandomBotToUser(int userId, int locationId, int destinationId, float timeOffsetSec)
	{
		List<Bot> botsOnRoad = findBotsOnRoad(locationId, destinationId);
		List<Bot> possibleBots = botsOnRoad.FindAll((Bot item) =>
		{
			//Unit is aimed
			if(item.TargetUserId != -1)
				return false;

			//Unit is too close to generation area
			if(!rivalFarOfRegeneration(item.Id))
				return false;

			//Unit is too far from convoy
			if(!isCloseToConvoy(item.Id))
				return false;

			return true;
	   } );

		if(possibleBots.Count > 0)
		{
			int botIndex = UnityEngine.Random.Range(0,possibleBots.Count);
			Bot bot = possibleBots[botIndex];

			bot.TargetUserId = userId;
			// The aiming time lies timeOffsetSec in the future and is stored as DateTime ticks.
			DateTime timestamp = DateTime.Now + TimeSpan.FromSeconds((double)timeOffsetSec);

			bot.AimingTimestamp = timestamp.Ticks;


			Debug.Log("Rival locked id: " + bot.Id + " UserId: " + bot.UserId);
			DBProvider.instance<I_DBProvider>().updateRowValue(bot);

			EventManager.Instance.Raise(new BotUpdatedEvent {
				botId = bot.Id,
				targetUserId = userId
			});
		}
	}
	
	/// <summary>
	/// Bots must already be in rivalPositions, because the indexer throws for a missing key. For
	/// example, speed 2, regeneration point 100 and position 40 give (100-40)/2 = 30 s. Speed -4 at
	/// position 40 gives -40/-4 = 10 s. Speed 0 leaves infinity.
	/// </summary>
	private static float secondsToRegeneration(int botId)
	{
		float position = rivalPositions[botId].y;

		float speed = ConfigDBHelper.Road_RivalMoveSpeed;
		float regenerationPoint = ConfigDBHelper.Road_RivalGenerationDistance;
		float seconds = float.PositiveInfinity;

		if(speed > 0)
		{
			seconds = (regenerationPoint - position) / speed;
		}

		if(speed < 0)
		{
			seconds = (-position) / speed;
		}
		return seconds;
	}

	/// <summary>
	/// True when regeneration lies further away than Defense_OnlineAttackDelaySec. With speed 0
	/// this is true for any finite delay.
	/// </summary>
	private static bool rivalFarOfRegeneration(int botId)
	{	
		return secondsToRegeneration(botId) > ConfigDBHelper.Defense_OnlineAttackDelaySec;
	}

	/// <summary>
	/// Compares the length of the stored position vector, i.e. its distance from the origin of the
	/// rival coordinates, with Defense_OnlineMinConvoyDistance.
	/// </summary>
	private static bool isCloseToConvoy(int botId)
	{
		return rivalPositions[botId].magnitude < ConfigDBHelper.Defense_OnlineMinConvoyDistance;
	}

	/// <summary>
	/// Appends the id to the comma-separated list without checking for duplicates. For example,
	/// "3,7" with 9 becomes "3,7,9", while an empty string yields ",9".
	/// </summary>
	public static string updateVisitedPoints(string visitedPointsStr, int locationId)
	{
		List<string> visitedPoints = new List<string>(visitedPointsStr.Split(new Char[] { ',' }));
		visitedPoints.Add(locationId.ToString());

		return string.Join(",", visitedPoints.ToArray());
	}

	public static bool isReachable(int locationId)
	{
		User user = getUser();

		// At a blockade only the last visited location passes this test. That location still has
		// to meet the road, trip and Y checks below.
		if(findBlockade(user.LocationId) != null 
				&& locationId != UserDBHelper.getLastVisitedLocation())
		{
			return false;
		}

		MapPoint userLocation = 		findLocation(user.LocationId);
		MapPoint target = 				findLocation(locationId);

		// The target needs a direct road from the current location, the player must not be
		// travelling, and the target's Y must be greater than the current location's Y.
		bool result = findRoad(user.LocationId, locationId) != null
			&& user.DestinationId == -1
			&& (userLocation.Y < target.Y);

		return result;
	}

	public static void updateUser(User userData)
	{
		UserDBHelper.updatePlayer(userData);
	}

	public static void updateBot(Bot bot)
	{
		DBProvider.instance<I_DBProvider>().updateRowValue(bot);
		EventManager.Instance.Raise(new BotUpdatedEvent {
			botId = bot.Id,
			targetUserId = -1
		});
	}

	public static List<User> findUsersOnRoad(int locationId, int destinationId)
	{
		return DBProvider.instance<I_MapDBProvider>().findUsersOnRoad(locationId, destinationId);
	}

	public static List<Bot> findBotsOnRoad(int locationId, int destinationId)
	{
		return DBProvider.instance<I_MapDBProvider>().findBotsOnRoad(locationId, destinationId);
	}

	/// <summary>
	/// Generation of rivals occurs when the player moves, so it's assumed that
	/// an online player nearby cannot be on these new movement road and must be active
	/// </summary>
	public static void generateRivalsForRoad(int locationId, int destinationId)
	{
		DBProvider.instance<I_UserDBProvider>().resetBotLocations();
		addRivalsToRoad(locationId, destinationId);
	}

	/// <summary>
	/// Moves randomly chosen users whose XP level fits the area's level band onto this road until
	/// the road's hostility quota is met. It then clears the aim of every bot on the player's own
	/// road.
	/// </summary>
	public static void addRivalsToRoad(int locationId, int destinationId)
	{
		User user = getUser();
		Area area = getArea(user.AreaId);

		// The config must hold exactly two offsets (low, high) around the area level.
		int[] levelDI = ConfigDBHelper.BotGen_LevelDispersion;
		if(levelDI.Length != 2)
			throw new UnityException("Wrong level dispersion value");

		// For example, area level 5, offsets {-2, 3} and max level 20 give min = Clamp(3, 1, 8) =
		// 3 and max = Clamp(8, 3, 20) = 8.
		int minRivalLevel = Mathf.Clamp(area.Level + levelDI[0], 1, area.Level + levelDI[1]);
		int maxRivalLevel = Mathf.Clamp(area.Level + levelDI[1], minRivalLevel, ConfigDBHelper.BotGen_MaxLevel);

		List<User> users = DBProvider.instance<I_UserDBProvider>().getUsers();

		List<User> availablePlayers = users.FindAll((User item) => {
			if(item.XPLevel < minRivalLevel)
				return false;
			if(item.XPLevel > maxRivalLevel)
				return false;
			if(item.LocationId == locationId)
				return false;
			if(item.DestinationId == destinationId)
				return false;
			return true;
		} );

		MapRoad road = findRoad(locationId, destinationId);

		// For example, hostility 4 with factor 1.5 gives floor(6.0) = 6 convoys allowed.
		int maxHostilityConvoys = Mathf.FloorToInt(road.Hostility * ConfigDBHelper.Road_RivalHostilityFactor);

		// One is subtracted from the users found on the road. When called from setDestination, the
		// player has already been saved onto this road before this count.
		int currentHostilityConvoys = findUsersOnRoad(locationId, destinationId).Count - 1;
		int hostilityDifference = maxHostilityConvoys - currentHostilityConvoys;

		// A negative difference makes the loop run zero times. With 6 allowed, 2 present and 10
		// candidates, 4 users are moved.
		int convoysToCreate = Mathf.Min(hostilityDifference, availablePlayers.Count);
		for(int i = 0; i < convoysToCreate; ++i)
		{
			int playerToUpdateIndex = UnityEngine.Random.Range(0, availablePlayers.Count);
			int playerId = availablePlayers[playerToUpdateIndex].Id;
			// Removing the picked entry means no user is chosen twice.
			availablePlayers.RemoveAt(playerToUpdateIndex);

			User playerData = UserDBHelper.getPlayerDataById(playerId);
			playerData.LocationId = locationId;
			playerData.DestinationId = destinationId;

			DBProvider.instance<I_DBProvider>().updateRowValue(playerData);
		}

		// Uses the player's road as read at the start of the method, not the location and
		// destination parameters.
		List<Bot> rivals = findBotsOnRoad(user.LocationId, user.DestinationId);
		foreach(Bot rival in rivals)
		{
			rival.AimingTimestamp = 0L;
			rival.TargetUserId = -1;
			updateBot(rival);
		}

	}

	/// <summary>
	/// Starts a trip: it subtracts the road's GasCost from the player's gas and resets the position
	/// and aiming time before saving.
	/// </summary>
	public static void setDestination(int locationId)
	{
		User user = UserDBHelper.getPlayerData();
		MapRoad road = findRoad(user.LocationId, locationId);
		user.Gas -= road.GasCost;
		user.DestinationId = locationId;
		user.LastBotAimingTime = 0L;
		user.Position = 0;

		positionDeltaTime = 0f;

		updateUser(user);
		EventManager.Instance.Raise(new ConvoyPositionChanged(user.LocationId, user.DestinationId));
		EventManager.Instance.Raise(new ConvoyMoveStartedEvent(user.LocationId, user.DestinationId));

		// Clearing the cache before generating rivals makes the next read of rivalPositions
		// rebuild positions for the new road.
		m_rivalPositions.Clear();
		generateRivalsForRoad(user.LocationId, user.DestinationId);

		GameAnalyticsController.destinationSelected(user);

	}

	public static bool tryToSkipRoad()
	{
		User user = UserDBHelper.getPlayerData();
		MapRoad road = findRoad(user.LocationId, user.DestinationId);
		if(road == null)
		{
			return false;
		}
		// The hard-currency price is the gas cost still ahead. For example, GasCost 10 at Position
		// 4 costs 6.
		int skipCost = road.GasCost - user.Position;

		// The analytics reason is set before the spend so the spend is recorded as ARRIVE_NOW.
		GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.ARRIVE_NOW;
		if(!UserDBHelper.trySpendPlayerHardCorrency(skipCost))
			return false;

		EventManager.Instance.Raise(new HardCurrencyChangeEvent(user.HardCurrency));
		reachDestination();
		return true;
	}

	/// <summary>
	/// The convoy arrives: the destination becomes its location and is added to the visited ones,
	/// and it is on no road.
	/// </summary>
	public static void reachDestination()
	{
		User user = UserDBHelper.getPlayerData();
		user.LocationId = user.DestinationId;
		user.VisitedLocations = updateVisitedPoints(user.VisitedLocations, user.LocationId);

		// -1 marks the player as off-road, which also stops rivalPositions from regenerating until
		// a new destination is set.
		user.DestinationId = -1;
		user.LastBotAimingTime = 0L;
		user.Position = 0;

		updateUser(user);

		EventManager.Instance.Raise(new ConvoyPositionChanged(user.LocationId, user.DestinationId));
		EventManager.Instance.Raise(new ConvoyLocationReachedEvent(user.LocationId));
		GameAnalyticsController.destinationReached(user);
	}

	/// <summary>
	/// Non-positive amounts are ignored. Gas is capped at GasCapacity, and the event reports the
	/// requested amount: gas 8, capacity 10 and number 5 give gas 10 with an event of (10, 5).
	/// </summary>
	public static void refuelGas(int number)
	{
		if(number > 0)
		{
			User user = getUser();

			user.Gas += number;

			if(user.GasCapacity < user.Gas)
			{
				user.Gas = user.GasCapacity;
			}

			updateUser(user);

			EventManager.Instance.Raise(new GasQtyChangedEvent(user.Gas, number));
		}
	}

	#endregion

	#region "Location"

	/// <summary>
	/// Picks a random entry of the city's comma-separated RewardVehicles. findCity may first
	/// generate the city's requirement.
	/// </summary>
	public static int generateBasicVehicleId(int locationId)
	{
		CapitalCity city = findCity(locationId);
		var vehiclesList = city.RewardVehicles.Split(new Char [] {','} );
		Debug.Log(vehiclesList);
		int vehicleIndex = UnityEngine.Random.Range(0,vehiclesList.Length);
		try
		{
			// An entry that int.Parse cannot read gives -1, which createNewVehicleOfType treats as
			// "no vehicle".
			return int.Parse(vehiclesList[vehicleIndex]);
		}
		catch
		{
			return -1;
		}
	}

	/// <summary>
	/// Creates the new vehicle of selected type.
	/// Returns new vehicle id or -1 if no vehicle was generated
	/// </summary>
	public static int createNewVehicleOfType(int basicVehicleId)
	{
		if(basicVehicleId != -1)
		{
			// Returns -1 when the current user already owns a vehicle of this basic type, so at
			// most one is created per type.
			List<Vehicle> vehiclesOfType = DBProvider.instance<I_GarageDBProvider>().getVehiclesByBasicVehicleId(UserDBHelper.userId, basicVehicleId);
			if(vehiclesOfType.Count > 0)
				return -1;

			// The new row's Id is the basic vehicle id itself, and it is saved with UserId 0.
			int lastId = basicVehicleId;
			DBProvider.instance<I_DBProvider>().insertRowValue(new Vehicle
			{
				Id = lastId,
				UserId = 0,
				BasicVehicleId = basicVehicleId,
				Level = 1,
				IsBroken = 0,
				IsUpgraded = 0,
				UpgradeFinishTime = 0L,
				RecoverFinishTime = 0L,
				VictoriesCount = 0
			});
			return lastId;
		}
		return -1;
	}

	/// <summary>
	/// Creates the new crew.
	/// Returns new crew id or -1 if no crew was generated
	/// </summary>
	public static int createNewCrewOfType(int basicCrewId)
	{
		if(basicCrewId != -1)
		{
			List<Crew> crewsOfType = DBProvider.instance<I_GarageDBProvider>().getCrewsByBasicCrewId(UserDBHelper.userId, basicCrewId);
			if(crewsOfType.Count > 0)
				return -1;

			// The new crew takes the table's last Id plus one.
			int lastId = DBProvider.instance<I_DBProvider>().getLastTableId<Crew>() + 1;
			DBProvider.instance<I_DBProvider>().insertRowValue(new Crew
			{
				Id = lastId,
				UserId = 0,
				BasicCrewId = basicCrewId,
				Level = 1,
				IsBroken = 0,
				IsUpgraded = 0,
				UpgradeFinishTime = 0L,
				VictoriesCount = 0
			});
			return lastId;
		}
		return -1;
	}

	/// <summary>
	/// Sets a random RequirementType of 1 to 3, because the int Range upper bound is exclusive. The
	/// quantity is a multiple of the step: with step 50, min 100 and max 500, Range(2, 10) gives
	/// 100 to 450, never 500.
	/// </summary>
	public static CapitalCity generateRequirement(int locationId)
	{
		CapitalCity city = DBProvider.instance<I_MapDBProvider>().getCapitalCity(locationId);
		if(city != null)
		{
			city.RequirementType = UnityEngine.Random.Range(1, 4);
			int reqStep = ConfigDBHelper.CapitalCity_ReqAmountGenStep;
			int maxReq = ConfigDBHelper.CapitalCity_ReqAmountMax / reqStep;
			int minReq = ConfigDBHelper.CapitalCity_ReqAmountMin / reqStep;

			city.RequirementQty = UnityEngine.Random.Range(minReq, maxReq) * ConfigDBHelper.CapitalCity_ReqAmountGenStep;

			DBProvider.instance<I_DBProvider>().updateRowValue(city);
		}
		return city;
	}

	public static CapitalCity findCity(int locationId)
	{
		CapitalCity city = DBProvider.instance<I_MapDBProvider>().getCapitalCity(locationId);
		// RequirementType 0 means no requirement has been generated yet. The city is generated,
		// saved and then re-read so the caller gets the stored row.
		if(city != null && city.RequirementType == 0)
		{
			generateRequirement(city.LocationId);
			return DBProvider.instance<I_MapDBProvider>().getCapitalCity(locationId);
		}
		return city;
	}

	public static BlackMarket findBlackMarket(int locationId)
	{
		return DBProvider.instance<I_MapDBProvider>().getBlackMarket(locationId);
	}

	public static GasStation findGasStation(int locationId)
	{
		return DBProvider.instance<I_MapDBProvider>().getGasStation(locationId);
	}

	public static Blockade findBlockade(int locationId)
	{
		return DBProvider.instance<I_MapDBProvider>().getBlockade(locationId);
	}

	public static MapPoint findLocation(int locationId)
	{
		return DBProvider.instance<I_MapDBProvider>().getLocation(locationId);
	}

	public static void startCityVisitCooldown(int locationId)
	{
		CapitalCity city = DBProvider.instance<I_MapDBProvider>().getCapitalCity(locationId);
		// Stores the start of the cooldown as current local time in ticks.
		city.CooldownCounterTimestamp = DateTime.Now.Ticks;
		UnityEngine.Debug.Log(city.CooldownCounterTimestamp);
		DBProvider.instance<I_DBProvider>().updateRowValue(city);
		EventManager.Instance.Raise(new LocationDataChanged(locationId));
	}
	#endregion

	/// <summary>
	/// Roads are undirected: either endpoint order matches. Returns the first match, or null if
	/// none.
	/// </summary>
	public static MapRoad findRoad(int firstLocationId, int secondLocationId)
	{
		List<MapRoad> allRoads = getMapRoads();
		foreach (var r in allRoads)
		{
			bool found = (r.FirstLocationId == firstLocationId && r.SecondLocationId == secondLocationId)
						|| (r.FirstLocationId == secondLocationId && r.SecondLocationId == firstLocationId);
			if(found)
			{
				return r;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns every road that has the location at either end.
	/// </summary>
	public static List<MapRoad> findRoads(int locationId)
	{
		List<MapRoad> result = getMapRoads().FindAll((MapRoad x) => { return x.SecondLocationId == locationId || x.FirstLocationId == locationId; });
		return result;
	}

	/// <summary>
	/// Checks for an exact match of the id's string among the comma-separated visited entries, so
	/// "1" does not match "12".
	/// </summary>
	public static bool isLocationVisited(int locationId)
	{
		User user = UserDBHelper.getPlayerData();

		List<string> visitedPointsList = new List<string>(user.VisitedLocations.Split(new Char [] {','} ));
		string visitedLocation = visitedPointsList.Find((string pointIdStr) =>
		{
			return pointIdStr == locationId.ToString();
		} );
		return  visitedLocation == locationId.ToString();
	}
}
