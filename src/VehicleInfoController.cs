/*
 * Drives the vehicle info popup. It shows the chosen vehicle's level, tier, icon and stat rows and
 * builds its part and victory requirement plates. The upgrade button is enabled only when those
 * requirements and the soft-currency cost are met. An upgrade passes through stored states:
 * spending writes a finish time, the finished timer sets IsUpgraded, and setup with isNew false
 * then raises the level, grants XP and redraws. setActiveVehicle must run before Start, since
 * setup does nothing without a vehicle.
 */
using System;
using System.Collections.Generic;
using DBPackage;
using UnityEngine;

public class VehicleInfoController : BaseInfoPopupController
{
	private VehicleUnion m_activeVehicle;
	private GarageItemSpriteSettings m_garageItemSpriteSettings;
	/// <summary>
	/// Requirement for the next level at the vehicle's tier. setupUpgradeVisual sets it, and it is
	/// read later both for spending and for the XP granted on completion.
	/// </summary>
	private VehicleLevelRequirement m_vehicleLevelRequirement;

	public VehicleInfoController ()
	{
	}

	void Awake ()
	{
		// Loaded in Awake so it exists before Start calls setup, which builds the vehicle icon
		// from it.
		m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings> ("GarageItemSpriteSettings");
	}

	public override void Start ()
	{
		base.Start ();
		setup ();
	}

	void OnEnable ()
	{
	}

	/// <summary>
	/// With isNew true the stored state is only displayed. With false a finished upgrade is applied
	/// first: the level rises by one, victories reset to zero and XP is granted.
	/// </summary>
	protected override void setup (bool isNew = true)
	{
		if (m_activeVehicle == null)
			return;
		
		setNormalState ();
		if (!isNew) {
			// Edits a fresh database row for user 0, then reloads the union after saving so the
			// view shows the new level.
			Vehicle v = DBProvider.instance<I_GarageDBProvider> ().getUserVehicleWithId (0, m_activeVehicle.Id);
			v.UpgradeFinishTime = 0;
			v.IsUpgraded = 0;
			v.Level = v.Level + 1;
			v.VictoriesCount = 0;
			DBProvider.instance<I_DBProvider> ().updateRowValue (v);
			// XP comes from the requirement loaded by the previous setupUpgradeVisual, so this
			// must run before setupUpgradeVisual replaces it.
			UserDBHelper.addXP ((int)m_vehicleLevelRequirement.XpGain);
			m_activeVehicle = GarageDBHelper.getVehicleData(0,m_activeVehicle.Id);
			setupUpgradeVisual ();
			setNormalState ();
		} else {
			setupUpgradeVisual ();
			// IsUpgraded is checked first, so a finished upgrade takes precedence; a nonzero
			// finish time alone means the timer is still running.
			if (m_activeVehicle.IsUpgraded == 1) {
				setUpgradeFinishedState ();
			} else if (m_activeVehicle.UpgradeFinishTime != 0) {
				m_unitStateHelper.reset ();
				setUpgradeInProgressState ();
			}
		}

		setIsBroken (m_activeVehicle.IsBroken == 1);
    }

	private void setupUpgradeVisual ()
	{
		setLevel (m_activeVehicle.Level);
		setName (m_activeVehicle.Name);
		setDescription (m_activeVehicle.Description + " ");
		setTier (m_activeVehicle.Tier);

		GameObject vehicleRepresentation = m_garageItemSpriteSettings.createBasicVehicleRepresentation (m_activeVehicle.BasicVehicleId);
		vehicleRepresentation.transform.localScale = new Vector3 (1, 1, 1);
		setIconObj (vehicleRepresentation);

		// 9 is the top level: only the broken state is refreshed, the upgrade button is disabled and
		// no requirements are shown. Above 9 nothing more is drawn.
		if (m_activeVehicle.Level == 9) {
			setIsBroken (m_activeVehicle.IsBroken == 1);
			setUpgradeButtonEnableState (false);
			return;
		} else if (m_activeVehicle.Level > 9) {
			return;
		}

		// Requirements look one level ahead, while the repair config uses the current level.
		// Example: a level 4, tier 2 vehicle reads level 5 requirements and the level 4 config.
		m_vehicleLevelRequirement = DBProvider.instance<I_LevelProgressionProvider> ()
            .getVehicleLevelRequirementForLevelAndTier (m_activeVehicle.Level + 1, m_activeVehicle.Tier);

		VehicleConfigForLevel config = DBProvider.instance<I_LevelProgressionProvider> ()
            .getVehicleConfigForLevelAndTier (m_activeVehicle.Level, m_activeVehicle.Tier);

		// A nonzero repair cost is paid in soft currency and written on the button; a zero cost
		// switches the button to hard currency without setting its text.
		if (config.RepairCost != 0f) {
			m_repairSkipCostButtonController.setCurrencyType (CurrencyType.SOFT);
			m_repairSkipCostButtonController.skipRepairCostText.text = config.RepairCost.ToString ();
		} else {
			m_repairSkipCostButtonController.setCurrencyType (CurrencyType.HARD);
		}

		PartRequirementData part1Req = m_vehicleLevelRequirement.getPart1RequirementData ();
		PartRequirementData part2Req = m_vehicleLevelRequirement.getPart2RequirementData ();
		PartType part1Info = DBProvider.instance<I_PartDBProvider> ().getPartType (part1Req.Id);
		Part part1LocalData = DBProvider.instance<I_PartDBProvider> ().getPart (0, part1Req.Id);
		PartType part2Info = DBProvider.instance<I_PartDBProvider> ().getPartType (part2Req.Id);
		Part part2LocalData = DBProvider.instance<I_PartDBProvider> ().getPart (0, part2Req.Id);

		// Plates are made only for amounts above zero and are added as part 1, victories, part 2.
		tk2dUILayout part1Plate = null;
		if (part1Req.Amount > 0) {
			part1Plate = m_requestPlateCreator.createUpgradeRequestPlate (part1Info, part1LocalData.Qty, part1Req.Amount);
		}

		tk2dUILayout victoriesPlate = null;
		if (m_vehicleLevelRequirement.NecessaryVictories > 0) {
			victoriesPlate = m_requestPlateCreator.createUpgradeRequestPlate (null, m_activeVehicle.VictoriesCount, m_vehicleLevelRequirement.NecessaryVictories);
		}

		tk2dUILayout part2Plate = null;
		if (part2Req.Amount > 0) {
			part2Plate = m_requestPlateCreator.createUpgradeRequestPlate (part2Info, part2LocalData.Qty, part2Req.Amount);
		}

		if (part1Plate != null)
			m_upgradeRequestPlateHolder.addRequestPlate (part1Plate);
		if (victoriesPlate != null)
			m_upgradeRequestPlateHolder.addRequestPlate (victoriesPlate);
		if (part2Plate != null)
			m_upgradeRequestPlateHolder.addRequestPlate (part2Plate);

		m_upgradeRequestPlateHolder.setupToCenter ();

		setUpgradeCost ((int)m_vehicleLevelRequirement.UpgradeCost);
		// True only when both part counts and the victories are met and soft currency covers the
		// cost. Example: 3 of 5 parts disables the button, while meeting every count without
		// enough currency leaves the button enabled but inactive.
		bool isRequirementFull = true;
		if (part1LocalData.Qty >= part1Req.Amount && m_activeVehicle.VictoriesCount >= m_vehicleLevelRequirement.NecessaryVictories
			&& part2LocalData.Qty >= part2Req.Amount) {
			setUpgradeButtonEnableState (true);
			if (UserDBHelper.getPlayerData ().SoftCurrency >= (int)m_vehicleLevelRequirement.UpgradeCost) {
				setUpgradeButtonActiveState (true);
			} else {
				isRequirementFull = false;
				setUpgradeButtonActiveState (false);
			}
		} else {
			isRequirementFull = false;
			setUpgradeButtonEnableState (false);
		}

		// An upgrade that is finished or in progress forces true, so the stat rows still show the
		// next-level increase.
		if (m_activeVehicle.IsUpgraded == 1 || m_activeVehicle.UpgradeFinishTime != 0)
			isRequirementFull = true;
		ParametersVisualSetuper parametersVisualSetuper = new ParametersVisualSetuper ();
		List<GameObject> parameters = parametersVisualSetuper.getParametersVisualForVehicle (m_activeVehicle, m_parameterVisual, isRequirementFull);
		int index = 0;
		foreach (GameObject param in parameters) {
            // The position of each row in the list is its holder cell index, and each row is
            // centred in its cell.
            param.transform.parent = m_parametersVisualHolder.getRootCellForIndex(index).transform;
            param.transform.localPosition = Vector2.zero;
            index++;
		}	
	}

	public void setActiveVehicle (VehicleUnion vehicleData)
	{
		m_activeVehicle = vehicleData;
		m_activeElementId = m_activeVehicle.Id;
	}

	protected override void spendRsourcesAndUpdateVisual ()
	{
		PartRequirementData part1Req = m_vehicleLevelRequirement.getPart1RequirementData ();
		PartRequirementData part2Req = m_vehicleLevelRequirement.getPart2RequirementData ();

        GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.VEHICLE_UPGRADE;
        // The reason type is set first, so it is already in place when the spend call runs.
        UserDBHelper.trySpendPlayerSoftCorrency((int)m_vehicleLevelRequirement.UpgradeCost);

        PartsDBHelper.spendPart(0, part1Req.Id , part1Req.Amount);
        PartsDBHelper.spendPart(0, part2Req.Id, part2Req.Amount);


		Vehicle vDB = DBProvider.instance<I_GarageDBProvider> ().getUserVehicleWithId (0, m_activeVehicle.Id);
		// The finish time is the local time plus UpgradeTime minutes, stored via ToBinary.
		// Example: an UpgradeTime of 30 gives a time 30 minutes ahead. A nonzero value marks the
		// upgrade as in progress.
		vDB.UpgradeFinishTime = DateTime.Now.AddMinutes ((double)m_vehicleLevelRequirement.UpgradeTime).ToBinary ();
		vDB.IsUpgraded = 0;
		vDB.VictoriesCount = 0;
		DBProvider.instance<I_DBProvider> ().updateRowValue (vDB);
		setUpgradeInProgressState ();
		m_unitStateHelper.reset ();
	}

	protected override void updateStateToUpgraded ()
	{
		// Marks the timer as done without changing the level; the level rises only when setup runs
		// with isNew false.
		Vehicle v = DBProvider.instance<I_GarageDBProvider> ().getUserVehicleWithId (0, m_activeVehicle.Id);
		v.UpgradeFinishTime = 0;
		v.IsUpgraded = 1;
		DBProvider.instance<I_DBProvider> ().updateRowValue (v);
		setUpgradeFinishedState ();
		m_unitStateHelper.reset ();
	}

	public override void Update ()
	{
		base.Update ();
	}
}
