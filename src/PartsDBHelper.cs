/*
 * Changes a user's part stock: it reads parts and part types through the part provider and adjusts
 * quantities by fusing, selling, adding or spending. Each change saves the Part row and raises
 * UpdatePartMenuItem for the part types whose counts changed.
 */
using UnityEngine;

using System;

public class PartsDBHelper
{
	public static Part getPart(int userId, int partTypeId)
	{
		return DBProvider.instance<I_PartDBProvider>().getPart(userId, partTypeId);
	}

	public static PartType getPartType(int partTypeId)
	{
		return DBProvider.instance<I_PartDBProvider>().getPartType(partTypeId);
	}


	/// <summary>
	/// All three checks throw before any row is written. With Parts_QtyToFuse 3 and Qty 7, the part
	/// drops to 4, the higher-rank part gains 1 and FusePrice is charged.
	/// </summary>
	public static void fusePart(int userId, int partTypeId)
	{
		int qtyToFuse = ConfigDBHelper.Parts_QtyToFuse;
		PartType partType = getPartType(partTypeId);

		Part targetPart = getPart(userId, partTypeId);

		if(partType.FusePartTypeId == -1)
		{
			throw new System.Exception("Can't fuse part of higest rank.");
		
		}
		Part fusedPart = getPart(userId, partType.FusePartTypeId);

		if(targetPart.Qty < qtyToFuse)
		{
			throw new System.Exception("Too low number of parts to fuse");
		}
		User user = UserDBHelper.getPlayerData();
		if(user.SoftCurrency < partType.FusePrice)
		{
			throw new System.Exception("Not enough soft currency");
		}

		targetPart.Qty -= qtyToFuse;
		DBProvider.instance<I_DBProvider>().updateRowValue(targetPart);
		fusedPart.Qty += 1;
		DBProvider.instance<I_DBProvider>().updateRowValue(fusedPart);
		// The spend reason is set just before the spend so analytics records it as FUSE.
		GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.FUSE;
		UserDBHelper.trySpendPlayerSoftCorrency(partType.FusePrice);

		EventManager.Instance.Raise(new UpdatePartMenuItem(partTypeId));
		EventManager.Instance.Raise(new UpdatePartMenuItem(partType.FusePartTypeId));
	}

	/// <summary>
	/// Removes Parts_QtyToSell units at once and credits the part type's Price a single time for
	/// that batch.
	/// </summary>
	public static void sellPart(int userId, int partTypeId)
	{
		int qtyToSell = ConfigDBHelper.Parts_QtyToSell;
		PartType partType = getPartType(partTypeId);
		Part targetPart = getPart(userId, partTypeId);

		if(targetPart.Qty < qtyToSell)
		{
			throw new System.Exception("Too low number of parts to sell");
		}

		targetPart.Qty -= qtyToSell;
		DBProvider.instance<I_DBProvider>().updateRowValue(targetPart);
		GameAnalyticsController.gainedReasonType = GameAnalyticsController.GainedReasonType.SELL_PARTS;
		UserDBHelper.addSoftCurrency(partType.Price, true);

		EventManager.Instance.Raise(new UpdatePartMenuItem(partTypeId));
	}

	/// <summary>
	/// No check is made on qty, so the stored amount follows the sign of the argument.
	/// </summary>
	public static void addParts(int userId, int partTypeId, int qty)
	{
		Part targetPart = getPart(userId, partTypeId);
		targetPart.Qty += qty;
		DBProvider.instance<I_DBProvider>().updateRowValue(targetPart);
		EventManager.Instance.Raise(new UpdatePartMenuItem(partTypeId));
	}

	/// <summary>
	/// Throws when fewer than count parts are held; otherwise it subtracts count, saves and
	/// refreshes the menu item.
	/// </summary>
	public static void spendPart(int userId, int partTypeId, int count)
	{
		Part targetPart = getPart(userId, partTypeId);
		if(targetPart.Qty < count)
		{
			throw new System.Exception("Too low number of parts to sell");
		}

		targetPart.Qty -= count;
		DBProvider.instance<I_DBProvider>().updateRowValue(targetPart);
		EventManager.Instance.Raise(new UpdatePartMenuItem(partTypeId));
	}

	public static PartType findPartType(int partSubType, int partRank)
	{
		return DBProvider.instance<I_PartDBProvider>().findPartType(partSubType, partRank);
	}
}
