/*
 * Drives the shared part of an info popup for one crew member or one vehicle. It fills the tier
 * plate, description, icon and upgrade cost, switches between the normal, upgrade-in-progress and
 * upgrade-finished button layouts, and handles upgrade, skip and repair clicks. Subclasses set
 * m_infoType and m_activeElementId and supply the setup, spend and upgraded-state hooks, which the
 * click handlers call in turn. Timer and finish events come from a UnitStateHelper given through
 * setupStateListeners, and each handler acts only when both the type and the id match the shown
 * element. After a state change, handlers invoke onNeedRefreshElementState and raise update events
 * so other views can redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseInfoPopupController : MonoBehaviour
{
	public enum InfoType
	{
		CREW,
		VEHICLE
	}

	/// <summary>
	/// Invoked after an upgrade, skip or repair changes the shown element's state, so the owner can
	/// redraw its entry; every caller checks it for null first.
	/// </summary>
	public Action onNeedRefreshElementState;

	/// <summary>
	/// Chooses which UnitStateHelper events this popup reacts to, and is passed in the
	/// UpdateUpgradedStateEvent it raises.
	/// </summary>
	protected BaseInfoPopupController.InfoType m_infoType = BaseInfoPopupController.InfoType.VEHICLE;

	/// <summary>
	/// Id of the shown crew or vehicle; the shared state helper reports events with an id, and the
	/// handlers compare it against this to ignore other units.
	/// </summary>
	protected int m_activeElementId;

	/// <summary>
	/// Plate color per tier, keyed 0 to 3 like m_tierName; setTier looks up both, so any other tier
	/// throws KeyNotFoundException.
	/// </summary>
	protected Dictionary<int, Color> m_tierColor = new Dictionary<int, Color>
	{
		{
			0,
			(Color)new Color32((byte)188, (byte)142, (byte)84, byte.MaxValue)
		},
		{
			1,
			(Color)new Color32((byte)132, (byte)156, (byte)193, byte.MaxValue)
		},
		{
			2,
			(Color)new Color32((byte)193, (byte)128, (byte)174, byte.MaxValue)
		},
		{
			3,
			new Color(1f, 1f, 1f, 1f)
		}
	};

	protected Dictionary<int, string> m_tierName = new Dictionary<int, string>
	{
		{
			0,
			"COMMON"
		},
		{
			1,
			"SPECIAL"
		},
		{
			2,
			"EPIC"
		},
		{
			3,
			"LEGEND"
		}
	};

	[SerializeField]
	protected ParametersVisualHolder m_parametersVisualHolder;

	[SerializeField]
	protected ParameterVisual m_parameterVisual;

	[SerializeField]
	protected RequestPlateCreator m_requestPlateCreator;

	[SerializeField]
	protected GameObject m_damagedPlate;

	[SerializeField]
	protected Transform m_iconObj;

	[SerializeField]
	protected tk2dTextMesh m_descriptionText;

	[SerializeField]
	protected TierPlateHolder m_tierPlateHolder;

	[SerializeField]
	protected UpgradeRequestPlateHolder m_upgradeRequestPlateHolder;

	[SerializeField]
	protected tk2dTextMesh m_repairingTimeText;

	[SerializeField]
	protected Transform m_upgradeRequestNormalPosition;

	[SerializeField]
	protected tk2dSlicedSprite m_upgradeButtonSprite;

	[SerializeField]
	protected tk2dUIItem m_upgradeButtonUIElement;

	[SerializeField]
	protected tk2dUIItem m_skipButtonUIElement;

	[SerializeField]
	protected tk2dUIItem m_finishUpgardeButtonUIElement;

	[SerializeField]
	protected tk2dTextMesh m_skipButtonCostText;

	[SerializeField]
	protected tk2dTextMesh m_skipButtonTimerText;

	[SerializeField]
	protected RepairSkipCostButtonController m_repairSkipCostButtonController;

	[SerializeField]
	protected tk2dUIItem m_backButtonUIElement;

	[SerializeField]
	protected Color m_activeUpgradeTextColor;

	[SerializeField]
	protected Color m_deActiveUpgradeTextColor;

	[SerializeField]
	protected GrayScaleObjects m_grayScaleObjects;

	/// <summary>
	/// Decides whether a tap on the upgrade button spends resources; setUpgradeButtonActiveState
	/// and setUpgradeButtonEnableState both write it, so the call made last wins.
	/// </summary>
	protected bool m_upgradeButtonAvalible;

	protected UnitStateHelper m_unitStateHelper;

	/// <summary>
	/// Set by setBackButtonClollback; while it is null, onBackClick does nothing.
	/// </summary>
	protected Action m_onBackClickAction;

	/// <summary>
	/// Detaches every handler added in setupStateListeners so the helper no longer calls into a
	/// destroyed popup; skipped if no helper was ever given.
	/// </summary>
	private void OnDestroy()
	{
		if (m_unitStateHelper != null)
		{
			m_unitStateHelper.onCrewUpgradeFinished -= onCrewUpgradeFinished;
			m_unitStateHelper.onVehicleRecoverFinished -= onVehicleRecoverFinished;
			m_unitStateHelper.onVehicleUpgradeFinished -= onVehicleUpgradeFinished;
			m_unitStateHelper.onVehicleRecoverTimeUpdate -= onVehicleRecoverTimeUpdate;
			m_unitStateHelper.onVehicleUpgradeTimeUpdate -= onVehicleUpgradeTimeUpdate;
			m_unitStateHelper.onCrewUpgradeTimeUpdate -= onCrewUpgradeTimeUpdate;
		}
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Hook that fills the popup; isNew is false only when onUpgradeFinishButtonClick calls it
	/// after clearing the old visuals.
	/// </summary>
	protected virtual void setup(bool isNew = true)
	{
	}

	protected virtual void setLevel(int level)
	{
		m_tierPlateHolder.levelText.text = level.ToString();
	}

	protected virtual void setName(string name)
	{
		m_tierPlateHolder.nameText.text = name;
	}

	protected virtual void setDescription(string description)
	{
		m_descriptionText.text = description;
	}

	protected virtual void setTier(int tier)
	{
		m_tierPlateHolder.rarityText.text = m_tierName[tier];
		m_tierPlateHolder.tierPlate.color = m_tierColor[tier];
	}

	/// <summary>
	/// Reparents the icon under the icon anchor and centres it there; Vector2.zero converts to a
	/// zero Vector3, so z is 0 as well.
	/// </summary>
	protected virtual void setIconObj(GameObject iconObj)
	{
		iconObj.transform.parent = m_iconObj.transform;
		iconObj.transform.localPosition = Vector2.zero;
	}

	protected virtual void setIsBroken(bool isBroken)
	{
		m_damagedPlate.SetActive(isBroken);
		// Only the repaired case moves the request plate back to its normal anchor; a broken
		// element leaves the plate where it was.
		if (!isBroken)
		{
			m_upgradeRequestPlateHolder.gameObject.transform.position = m_upgradeRequestNormalPosition.position;
		}
	}

	protected virtual void setUpgradeCost(int cost)
	{
		m_upgradeRequestPlateHolder.setCost(cost);
	}

	/// <summary>
	/// Only tints the cost text and sets the flag; unlike setUpgradeButtonEnableState it leaves the
	/// button's UI item enabled.
	/// </summary>
	protected virtual void setUpgradeButtonActiveState(bool isActive)
	{
		if (isActive)
		{
			m_upgradeRequestPlateHolder.setCostTextColor(m_activeUpgradeTextColor);
			m_upgradeButtonAvalible = true;
		}
		else
		{
			m_upgradeRequestPlateHolder.setCostTextColor(m_deActiveUpgradeTextColor);
			m_upgradeButtonAvalible = false;
		}
	}

	protected virtual void setUpgradeButtonEnableState(bool isEnable)
	{
		if (isEnable)
		{
			m_upgradeButtonSprite.color = Color.white;
			m_upgradeButtonUIElement.enabled = true;
			m_upgradeButtonAvalible = true;
		}
		else
		{
			// Disabling greys out the objects, tints the button a translucent red and disables its
			// UI item.
			m_grayScaleObjects.setupGrayScale();
			m_upgradeButtonSprite.color = (Color)new Color32((byte)234, (byte)153, (byte)153, (byte)204);
			m_upgradeButtonUIElement.enabled = false;
			m_upgradeButtonAvalible = false;
		}
	}

	protected virtual void onUpgradeButtonClick()
	{
		// The tutorial event is raised on every tap, even when the upgrade is not available.
		EventManager.Instance.Raise(new TutorialEvents.OnVehicleInfoUpgardeButtonTap());
		if (m_upgradeButtonAvalible)
		{
			spendRsourcesAndUpdateVisual();
			if (onNeedRefreshElementState != null)
			{
				onNeedRefreshElementState();
			}
			EventManager.Instance.Raise(new UpdateUpgradedStateEvent(m_infoType));
		}
	}

	protected virtual void spendRsourcesAndUpdateVisual()
	{
	}

	protected virtual void onUpgradeFinishButtonClick()
	{
		EventManager.Instance.Raise(new TutorialEvents.OnVehicleInfoUpgardeCompleteButtonTap());
		// Old parameter and request visuals are cleared before setup(false) rebuilds them, so the
		// new ones are not added on top of the old.
		clearInfoPopup();
		setup(false);
		if (onNeedRefreshElementState != null)
		{
			onNeedRefreshElementState();
		}
		EventManager.Instance.Raise(new UpdateUpgradedStateEvent(m_infoType));
		// During the tutorial the popup closes itself through the back callback.
		if (TutorialManager.isTutorialActive())
		{
			onBackClick();
		}
	}

	protected virtual void onUpgradeSkipButtonClick()
	{
		GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.UPGRADE_SKIP;
		// The price is read back from the skip button's cost text, which the upgrade timer
		// handlers rewrite on each update; int.Parse throws if that text is not a whole number.
		// When the spend fails, nothing changes.
		if (UserDBHelper.trySpendPlayerHardCorrency(int.Parse(m_skipButtonCostText.text)))
		{
			updateStateToUpgraded();
			if (onNeedRefreshElementState != null)
			{
				onNeedRefreshElementState();
			}
			EventManager.Instance.Raise(new UpdateUpgradedStateEvent(m_infoType));
		}
	}

	protected virtual void onRepairSkipButtonClick()
	{
		bool flag = false;
		// The currency comes from the skip-cost button; for any type other than HARD or SOFT the
		// flag stays false, and nothing is spent or changed.
		if (m_repairSkipCostButtonController.getCurrencyType() == CurrencyType.HARD)
		{
			GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.VEHICLE_REPAIR;
			flag = UserDBHelper.trySpendPlayerHardCorrency(int.Parse(m_repairSkipCostButtonController.skipRepairCostText.text));
		}
		else if (m_repairSkipCostButtonController.getCurrencyType() == CurrencyType.SOFT)
		{
			GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.VEHICLE_REPAIR;
			flag = UserDBHelper.trySpendPlayerSoftCorrency(int.Parse(m_repairSkipCostButtonController.skipRepairCostText.text));
		}
		if (flag)
		{
			setIsBroken(false);
			// Only vehicles have their stored repair state changed here: the row is loaded for
			// user id 0, and its broken flag and finish time are cleared.
			if (m_infoType == BaseInfoPopupController.InfoType.VEHICLE)
			{
				Vehicle userVehicleWithId = DBProvider.instance<I_GarageDBProvider>().getUserVehicleWithId(0, m_activeElementId);
				userVehicleWithId.IsBroken = 0;
				userVehicleWithId.RecoverFinishTime = 0L;
				DBProvider.instance<I_DBProvider>().updateRowValue(userVehicleWithId);
			}
			if (onNeedRefreshElementState != null)
			{
				onNeedRefreshElementState();
			}
			// Requires setupStateListeners to have run first, because m_unitStateHelper is
			// assigned nowhere else.
			m_unitStateHelper.reset();
			EventManager.Instance.Raise(new UpdateRepairStateEvent());
		}
	}

	protected virtual void updateUpgradeTimerText(string text)
	{
		m_skipButtonTimerText.text = text;
	}

	/// <summary>
	/// These three methods are the popup's button layouts: normal shows the request plate and
	/// upgrade button, in progress shows only the skip button, and finished shows only the finish
	/// button.
	/// </summary>
	protected virtual void setNormalState()
	{
		m_upgradeRequestPlateHolder.getPlate().SetActive(true);
		m_skipButtonUIElement.gameObject.SetActive(false);
		m_finishUpgardeButtonUIElement.gameObject.SetActive(false);
		m_upgradeButtonUIElement.gameObject.SetActive(true);
	}

	protected virtual void setUpgradeInProgressState()
	{
		m_upgradeRequestPlateHolder.getPlate().SetActive(false);
		m_skipButtonUIElement.gameObject.SetActive(true);
		m_finishUpgardeButtonUIElement.gameObject.SetActive(false);
		m_upgradeButtonUIElement.gameObject.SetActive(false);
	}

	protected virtual void setUpgradeFinishedState()
	{
		m_upgradeRequestPlateHolder.getPlate().SetActive(false);
		m_skipButtonUIElement.gameObject.SetActive(false);
		m_finishUpgardeButtonUIElement.gameObject.SetActive(true);
		m_upgradeButtonUIElement.gameObject.SetActive(false);
	}

	public virtual void Update()
	{
	}

	protected virtual void clearInfoPopup()
	{
		m_parametersVisualHolder.clear();
		m_upgradeRequestPlateHolder.clear();
	}

	protected virtual void updateStateToUpgraded()
	{
	}

	public void onBackClick()
	{
		if (m_onBackClickAction != null)
		{
			m_onBackClickAction();
		}
	}

	public void setBackButtonClollback(Action action)
	{
		m_onBackClickAction = action;
	}

	/// <summary>
	/// Removing each handler before adding it keeps one subscription per event, so calling this
	/// again with the same helper does not double the callbacks.
	/// </summary>
	public void setupStateListeners(UnitStateHelper stateHelper)
	{
		m_unitStateHelper = stateHelper;
		stateHelper.onCrewUpgradeFinished -= onCrewUpgradeFinished;
		stateHelper.onCrewUpgradeFinished += onCrewUpgradeFinished;
		stateHelper.onVehicleRecoverFinished -= onVehicleRecoverFinished;
		stateHelper.onVehicleRecoverFinished += onVehicleRecoverFinished;
		stateHelper.onVehicleUpgradeFinished -= onVehicleUpgradeFinished;
		stateHelper.onVehicleUpgradeFinished += onVehicleUpgradeFinished;
		stateHelper.onVehicleRecoverTimeUpdate -= onVehicleRecoverTimeUpdate;
		stateHelper.onVehicleRecoverTimeUpdate += onVehicleRecoverTimeUpdate;
		stateHelper.onVehicleUpgradeTimeUpdate -= onVehicleUpgradeTimeUpdate;
		stateHelper.onVehicleUpgradeTimeUpdate += onVehicleUpgradeTimeUpdate;
		stateHelper.onCrewUpgradeTimeUpdate -= onCrewUpgradeTimeUpdate;
		stateHelper.onCrewUpgradeTimeUpdate += onCrewUpgradeTimeUpdate;
	}

	protected virtual void onVehicleRecoverFinished(int id)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.VEHICLE && m_activeElementId == id)
		{
			m_repairingTimeText.text = "0:00";
			setIsBroken(false);
		}
	}

	protected virtual void onVehicleRecoverTimeUpdate(int id, TimeSpan timeSpan)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.VEHICLE && m_activeElementId == id)
		{
			// Shows the Minutes and Seconds parts padded to two digits, e.g. 2 min 7 s becomes
			// 02:07.
			m_repairingTimeText.text = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
			// Only a hard-currency skip price follows the remaining time here; a soft price keeps
			// the text it already has.
			if (m_repairSkipCostButtonController.getCurrencyType() == CurrencyType.HARD)
			{
				m_repairSkipCostButtonController.skipRepairCostText.text = GameCurrencyCalculator.getHardCurrencyValueForSkipTimer(timeSpan).ToString();
			}
		}
	}

	protected virtual void onCrewUpgradeFinished(int id)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.CREW && m_activeElementId == id)
		{
			m_skipButtonTimerText.text = "0:00";
			// Reaching zero goes through the same upgraded-state hook that
			// onUpgradeSkipButtonClick uses after paying.
			updateStateToUpgraded();
			if (onNeedRefreshElementState != null)
			{
				onNeedRefreshElementState();
			}
		}
	}

	protected virtual void onCrewUpgradeTimeUpdate(int id, TimeSpan timeSpan)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.CREW && m_activeElementId == id)
		{
			m_skipButtonTimerText.text = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
			// The skip price is recomputed from the remaining time on each update, and this is the
			// value onUpgradeSkipButtonClick later charges.
			m_skipButtonCostText.text = GameCurrencyCalculator.getHardCurrencyValueForSkipTimer(timeSpan).ToString();
		}
	}

	protected virtual void onVehicleUpgradeFinished(int id)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.VEHICLE && m_activeElementId == id)
		{
			m_skipButtonTimerText.text = "0:00";
			updateStateToUpgraded();
			if (onNeedRefreshElementState != null)
			{
				onNeedRefreshElementState();
			}
		}
	}

	protected virtual void onVehicleUpgradeTimeUpdate(int id, TimeSpan timeSpan)
	{
		if (m_infoType == BaseInfoPopupController.InfoType.VEHICLE && m_activeElementId == id)
		{
			m_skipButtonTimerText.text = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
			m_skipButtonCostText.text = GameCurrencyCalculator.getHardCurrencyValueForSkipTimer(timeSpan).ToString();
		}
	}
}
