using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A cell of the garage, crew and convoy scrolls: shows one vehicle or crew member with its name
/// and level, a lock for a locked unit, a mark when the unit is in the convoy and the countdown of
/// its upgrade or repair. Tapping it raises m_onScrollElementClick with the cell.
/// </summary>
public class GarageScrollElement : MonoBehaviour
{
    [Serializable]
    public class ScrollElementClickEvent : UnityEvent<GarageScrollElement>
    {
    }

    public ScrollElementClickEvent m_onScrollElementClick = new ScrollElementClickEvent();

    [SerializeField]
    private tk2dTextMesh m_nameText;

    [SerializeField]
    private tk2dTextMesh m_levelText;

    [SerializeField]
    private tk2dTextMesh m_timerText;

    [SerializeField]
    private GameObject m_lockedState;

    [SerializeField]
    private GameObject m_inConvoyMark;

    private VehicleUnion m_vehicleElementData;

    private CrewUnion m_crewElementData;

    private bool m_isLocked;

    private UnitStateHelper m_stateHelper;

    /// <summary>
    /// Setting the data shows it at once.
    /// </summary>
    public VehicleUnion vehicleElementData
    {
        get { return m_vehicleElementData; }
        set
        {
            m_vehicleElementData = value;
            updateVisual();
        }
    }

    public CrewUnion crewElementData
    {
        get { return m_crewElementData; }
        set
        {
            m_crewElementData = value;
            updateVisual();
        }
    }

    /// <summary>
    /// A locked unit is not the player's yet; its data comes from the basic row only.
    /// </summary>
    public bool isLocked
    {
        get { return m_isLocked; }
        set
        {
            m_isLocked = value;
            updateVisual();
        }
    }

    /// <summary>
    /// Called by the cell's button.
    /// </summary>
    public void onClick()
    {
        m_onScrollElementClick.Invoke(this);
    }

    public void setInConvoyVisual(bool inConvoy)
    {
        m_inConvoyMark.SetActive(inConvoy);
    }

    /// <summary>
    /// Reloads an open unit from the database and shows it again; a locked unit has no user row,
    /// so it is only shown again.
    /// </summary>
    public void refresh()
    {
        if (!m_isLocked)
        {
            if (m_vehicleElementData != null)
            {
                m_vehicleElementData = GarageDBHelper.getVehicleData(0, m_vehicleElementData.Id);
            }
            else if (m_crewElementData != null)
            {
                m_crewElementData = GarageDBHelper.getCrewData(0, m_crewElementData.Id);
            }
        }

        updateVisual();
    }

    /// <summary>
    /// Listens to the helper's countdowns; the handlers pick out this cell's unit by kind and Id.
    /// Removing before adding keeps one subscription per helper.
    /// </summary>
    public void setupStateListeners(UnitStateHelper helper)
    {
        m_stateHelper = helper;

        helper.onVehicleRecoverTimeUpdate -= onVehicleTimeUpdate;
        helper.onVehicleRecoverTimeUpdate += onVehicleTimeUpdate;
        helper.onVehicleRecoverFinished -= onVehicleFinished;
        helper.onVehicleRecoverFinished += onVehicleFinished;
        helper.onVehicleUpgradeTimeUpdate -= onVehicleTimeUpdate;
        helper.onVehicleUpgradeTimeUpdate += onVehicleTimeUpdate;
        helper.onVehicleUpgradeFinished -= onVehicleFinished;
        helper.onVehicleUpgradeFinished += onVehicleFinished;
        helper.onCrewUpgradeTimeUpdate -= onCrewTimeUpdate;
        helper.onCrewUpgradeTimeUpdate += onCrewTimeUpdate;
        helper.onCrewUpgradeFinished -= onCrewFinished;
        helper.onCrewUpgradeFinished += onCrewFinished;
    }

    /// <summary>
    /// Unsubscribes so the helper stops calling into a destroyed cell.
    /// </summary>
    private void OnDestroy()
    {
        if (m_stateHelper != null)
        {
            m_stateHelper.onVehicleRecoverTimeUpdate -= onVehicleTimeUpdate;
            m_stateHelper.onVehicleRecoverFinished -= onVehicleFinished;
            m_stateHelper.onVehicleUpgradeTimeUpdate -= onVehicleTimeUpdate;
            m_stateHelper.onVehicleUpgradeFinished -= onVehicleFinished;
            m_stateHelper.onCrewUpgradeTimeUpdate -= onCrewTimeUpdate;
            m_stateHelper.onCrewUpgradeFinished -= onCrewFinished;
        }
    }

    private void onVehicleTimeUpdate(int id, TimeSpan timeSpan)
    {
        if (m_vehicleElementData != null && m_vehicleElementData.Id == id)
        {
            showTimer(timeSpan);
        }
    }

    private void onVehicleFinished(int id)
    {
        if (m_vehicleElementData != null && m_vehicleElementData.Id == id)
        {
            m_timerText.gameObject.SetActive(false);
            refresh();
        }
    }

    private void onCrewTimeUpdate(int id, TimeSpan timeSpan)
    {
        if (m_crewElementData != null && m_crewElementData.Id == id)
        {
            showTimer(timeSpan);
        }
    }

    private void onCrewFinished(int id)
    {
        if (m_crewElementData != null && m_crewElementData.Id == id)
        {
            m_timerText.gameObject.SetActive(false);
            refresh();
        }
    }

    /// <summary>
    /// Minutes and seconds, as the info popup shows them.
    /// </summary>
    private void showTimer(TimeSpan timeSpan)
    {
        m_timerText.gameObject.SetActive(true);
        m_timerText.text = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
    }

    private void updateVisual()
    {
        if (m_vehicleElementData != null)
        {
            m_nameText.text = m_vehicleElementData.Name;
            m_levelText.text = "Level " + m_vehicleElementData.Level.ToString();
        }
        else if (m_crewElementData != null)
        {
            m_nameText.text = m_crewElementData.Name;
            m_levelText.text = "Level " + m_crewElementData.Level.ToString();
        }

        m_lockedState.SetActive(m_isLocked);
    }
}
