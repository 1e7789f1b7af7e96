/*
 * Picks and grants gatcha rewards for free and paid opens, logging each one to analytics. A random
 * draw, weighted by each row's ProbabilityWeight, picks one item-type row. The row's TypeId routes
 * to a parts generator or to a random vehicle or crew member of the matching tier. A free open
 * also resets the collect time. A paid open first spends hard currency, priced by how many paid
 * boxes were opened since the last free one, then raises that count.
 */
using System.Collections.Generic;
using UnityEngine;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;


public class GatchaButtonsController : MonoBehaviour 
{
	[SerializeField]
	private GatchaModel m_gatchaModel;

	private GatchaItemType selectRewardItem()
	{
		List<GatchaItemType> rarityTiers = GatchaDBHelper.getGatchaItemTypes();
		// Weights are copied in list order, so the index ChooseRandom returns maps straight back
		// to the same row.
		float[] weights = new float[rarityTiers.Count];
		for (int i = 0; i < rarityTiers.Count; ++i)
		{
			weights[i] = rarityTiers[i].ProbabilityWeight;
		}
		int index = BumpMathUtils.ChooseRandom(weights);
		GatchaItemType selectedItem = rarityTiers[index];
		Debug.Log("Random index: " + index + " Rarity: " + selectedItem.Rarity);
		return rarityTiers[index];
	}

	private UserDBHelper.RewardData rewardVehicle(int rarity)
	{
		// Tiers are looked up at rarity - 1, so rarity 1 reads tier 0.
		List<BasicVehicle> basicVehicles = GarageDBHelper.getVehicleBasicDataByTier(rarity - 1);
		// Random.Range with int bounds excludes the maximum, giving 0..Count-1. An empty tier list
		// yields 0, and indexing then throws.
		int randomIndex = Random.Range(0, basicVehicles.Count);
		BasicVehicle reward = basicVehicles[randomIndex];
		// The vehicle's Id goes in the fifth argument; the crew reward below puts its Id in the
		// fourth.
		return new UserDBHelper.RewardData(UserDBHelper.RewardData.Type.VEHICLE, 1, 0, 0, reward.Id);
	}

	private UserDBHelper.RewardData rewardCrew(int rarity)
	{
		List<BasicCrew> basicCrew = GarageDBHelper.getCrewBasicDataByTier(rarity - 1);
		int randomIndex = Random.Range(0, basicCrew.Count);
		BasicCrew reward = basicCrew[randomIndex];
		return new UserDBHelper.RewardData(UserDBHelper.RewardData.Type.CREW, 1, 0, reward.Id, 0);
	}

	private UserDBHelper.RewardData selectRandomReward()
	{
		GatchaItemType line = selectRewardItem();
		if (line.TypeId == (int)GatchaItemType.GatchaItemTypeId.COMMON_PARTS)
		{
			return UserDBHelper.genCommonPartsReward();
		}
		else if (line.TypeId == (int)GatchaItemType.GatchaItemTypeId.SPECIAL_PARTS)
		{
			return UserDBHelper.genSpecialPartsReward();
		}
		else if (line.TypeId == (int)GatchaItemType.GatchaItemTypeId.VEHICLE)
		{
			return rewardVehicle(line.Rarity);
		}
		else if (line.TypeId == (int)GatchaItemType.GatchaItemTypeId.CREW)
		{
			return rewardCrew(line.Rarity);
		}
		// A TypeId matching none of the four cases gives an UNKNOWN reward with all zero values.
		return new UserDBHelper.RewardData(UserDBHelper.RewardData.Type.UNKNOWN, 0, 0, 0, 0);
	}

	private void collectGatcha()
	{
		UserDBHelper.RewardData rewardData = selectRandomReward();
		m_gatchaModel.applyReward(rewardData);
		// This also sets the paid-open count to 0, so the next paid price comes from row 1 again.
		m_gatchaModel.resetGatchaCollectTime();

		int generalType = (int)Analytics.GeneralType.ITEMS;
		int partType = (int)Analytics.PartType.GATCHA_CHEST;
		int eventType = (int)Analytics.EventType.ACQUIRED;

		Dictionary<string, object> paramDict = new Dictionary<string, object>();
		paramDict.Add("reason", "free");
		paramDict.Add("price", 0);
		// The drop value is the reward's ToString() wrapped in braces.
		paramDict.Add("drop", "{" + rewardData.ToString() + "}");

		GameAnalyticsController.logEvent((Analytics.GeneralType)generalType, (Analytics.PartType)partType, (Analytics.EventType)eventType, paramDict);
	}

	private void collectPaidGatcha()
	{
		User playerData = UserDBHelper.getPlayerData();
		// The price row is the paid count plus one, e.g. after 2 paid opens since the last free
		// one, row 3 is charged.
		GatchaOpenPrice price = GatchaDBHelper.getOpenPriceByIndex(playerData.PaidGatchaBoxCollected + 1);

		int generalType = (int)Analytics.GeneralType.ITEMS;
		int partType = (int)Analytics.PartType.GATCHA_CHEST;
		int eventType = (int)Analytics.EventType.ACQUIRED;

		GameAnalyticsController.SpentReasonType reasonType = GameAnalyticsController.SpentReasonType.CHEST_SPEEDUP;
		// The spend reason is set before the attempt and stays set even when the spend fails.
		GameAnalyticsController.spentReasonType = reasonType;

		// If the spend fails, no reward is drawn, the count is not raised and nothing is logged.
		if (UserDBHelper.trySpendPlayerHardCorrency(price.HardCurrencyPrice))
		{
			UserDBHelper.RewardData rewardData = selectRandomReward();
			m_gatchaModel.applyReward(rewardData, true);
			m_gatchaModel.collectPaidGatcha();

			Dictionary<string, object> paramDict = new Dictionary<string, object>();
			paramDict.Add("reason", "premium");
			paramDict.Add("price", price.HardCurrencyPrice);
			paramDict.Add("drop", "{" + rewardData.ToString() + "}");

			GameAnalyticsController.logEvent((Analytics.GeneralType)generalType, (Analytics.PartType)partType, (Analytics.EventType)eventType, paramDict);
		}
	}
}
