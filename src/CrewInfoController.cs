/*
 * Shows one crew member in the info popup; setActiveCrew must be called before Start, which runs
 * setup to draw the level, name, tier, icon, upgrade requirements and stat cells from the crew
 * data. Tapping upgrade spends soft currency and stores an upgrade finish time. When the timer
 * ends or is skipped, the crew is marked upgraded. The finish button then runs setup(false), which
 * raises the level, grants XP and redraws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrewInfoController : BaseInfoPopupController
{
	private CrewUnion m_activeCrew;

	private GarageItemSpriteSettings m_garageItemSpriteSettings;

	private CrewLevelRequirement m_crewLevelRequirement;

	private void Awake()
	{
		// Loaded once from Resources; setupUpgradeVisual needs it to build the crew icon.
		m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
	}

	public override void Start()
	{
		base.Start();
		setup();
	}

	private void OnEnable()
	{
	}

	protected override void setup(bool isNew = true)
	{
		// Without a crew set through setActiveCrew, nothing is drawn.
		if (m_activeCrew != null)
		{
			m_infoType = BaseInfoPopupController.InfoType.CREW;
			setNormalState();
			if (!isNew)
			{
				// Applies a finished upgrade to the stored row for user id 0: the level rises by
				// one and the victories and upgrade fields are reset. The XP comes from
				// m_crewLevelRequirement, which the previous setupUpgradeVisual loaded for the
				// level now reached.
				Crew crewForUserWithId = DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(m_activeCrew.Id, 0);
				crewForUserWithId.UpgradeFinishTime = 0L;
				crewForUserWithId.IsUpgraded = 0;
				crewForUserWithId.Level++;
				crewForUserWithId.VictoriesCount = 0;
				DBProvider.instance<I_DBProvider>().updateRowValue(crewForUserWithId);
				UserDBHelper.addXP((int)m_crewLevelRequirement.XpGain);
				// The crew is reloaded so the redraw shows the new level and loads the requirement
				// for the next one.
				m_activeCrew = GarageDBHelper.getCrewData(0, m_activeCrew.Id);
				setupUpgradeVisual();
				setNormalState();
			}
			else
			{
				setupUpgradeVisual();
				// A completed upgrade shows the finish button and one still timing shows the skip
				// button; otherwise the normal layout set above stays.
				if (m_activeCrew.IsUpgraded == 1)
				{
					setUpgradeFinishedState();
				}
				else if (m_activeCrew.UpgradeFinishTime != 0)
				{
					m_unitStateHelper.reset();
					setUpgradeInProgressState();
				}
			}
			setIsBroken(m_activeCrew.IsBroken == 1);
		}
	}

	private void setupUpgradeVisual()
	{
		setLevel(m_activeCrew.Level);
		setName(m_activeCrew.Name);
		setDescription(m_activeCrew.Description + " ");
		setTier(m_activeCrew.Tier);
		GameObject gameObject = m_garageItemSpriteSettings.createCrewTypeRepresentation(m_activeCrew.CrewTypeDataId);
		gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		setIconObj(gameObject);
		// Level 9 gets no request plate, cost or stat cells, only the broken state.
		if (m_activeCrew.Level == 9)
		{
			setIsBroken(m_activeCrew.IsBroken == 1);
		}
		else
		{
			// Level 5 is the top level: the upgrade button is disabled, with no plate, cost or stat
			// cells.
			if (m_activeCrew.Level > 4)
			{
				setUpgradeButtonEnableState(false);
				return;
			}
			m_crewLevelRequirement = DBProvider.instance<I_LevelProgressionProvider>().getCrewLevelRequirementForLevelAndTier(m_activeCrew.Level + 1, m_activeCrew.Tier);
			tk2dUILayout obj = m_requestPlateCreator.createUpgradeRequestPlate(null, m_activeCrew.VictoriesCount, m_crewLevelRequirement.NecessaryVictories);
			m_upgradeRequestPlateHolder.addRequestPlate(obj);
			m_upgradeRequestPlateHolder.setupToCenter();
			setUpgradeCost((int)m_crewLevelRequirement.UpgradeCost);
			// flag is true only when enough victories are won and the soft currency covers the
			// cost, or when an upgrade is already done or under way; e.g. 3 of 5 victories with no
			// upgrade pending gives false.
			bool flag = true;
			if (m_activeCrew.VictoriesCount >= m_crewLevelRequirement.NecessaryVictories)
			{
				setUpgradeButtonEnableState(true);
				if (UserDBHelper.getPlayerData().SoftCurrency >= (int)m_crewLevelRequirement.UpgradeCost)
				{
					setUpgradeButtonActiveState(true);
				}
				else
				{
					setUpgradeButtonActiveState(false);
					flag = false;
				}
			}
			else
			{
				setUpgradeButtonEnableState(false);
				flag = false;
			}
			if (m_activeCrew.IsUpgraded == 1 || m_activeCrew.UpgradeFinishTime != 0)
			{
				flag = true;
			}
			ParametersVisualSetuper parametersVisualSetuper = new ParametersVisualSetuper();
			List<GameObject> parametersVisualForCrew = parametersVisualSetuper.getParametersVisualForCrew(m_activeCrew, m_parameterVisual, flag);
			int num = 0;
			// Visuals go into the holder's cells in list order; more visuals than cells would make
			// the cell list's indexer throw.
			foreach (GameObject item in parametersVisualForCrew)
			{
				item.transform.parent = m_parametersVisualHolder.getRootCellForIndex(num).transform;
				item.transform.localPosition = Vector2.zero;
				num++;
			}
		}
	}

	public void setActiveCrew(CrewUnion crewData)
	{
		m_activeCrew = crewData;
		m_activeElementId = m_activeCrew.Id;
	}

	protected override void spendRsourcesAndUpdateVisual()
	{
		GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.CREW_UPGRADE;
		UserDBHelper.trySpendPlayerSoftCorrency((int)m_crewLevelRequirement.UpgradeCost);
		Crew crewForUserWithId = DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(m_activeCrew.Id, 0);
		// Finish time is now plus UpgradeTime minutes, stored with DateTime.ToBinary; e.g. an
		// UpgradeTime of 30 finishes half an hour after the tap.
		crewForUserWithId.UpgradeFinishTime = DateTime.Now.AddMinutes(m_crewLevelRequirement.UpgradeTime).ToBinary();
		crewForUserWithId.IsUpgraded = 0;
		crewForUserWithId.VictoriesCount = 0;
		DBProvider.instance<I_DBProvider>().updateRowValue(crewForUserWithId);
		setUpgradeInProgressState();
		m_unitStateHelper.reset();
	}

	/// <summary>
	/// Marks the upgrade done without raising the level; the level goes up only when the finish
	/// button later calls setup(false).
	/// </summary>
	protected override void updateStateToUpgraded()
	{
		Crew crewForUserWithId = DBProvider.instance<I_GarageDBProvider>().getCrewForUserWithId(m_activeCrew.Id, 0);
		crewForUserWithId.UpgradeFinishTime = 0L;
		crewForUserWithId.IsUpgraded = 1;
		DBProvider.instance<I_DBProvider>().updateRowValue(crewForUserWithId);
		setUpgradeFinishedState();
		m_unitStateHelper.reset();
	}

	public override void Update()
	{
		base.Update();
	}
}
