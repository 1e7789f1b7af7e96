/*
 * Shared behaviour for garage picker screens: it holds the scroll, after-click and info zones that
 * subclasses use in their overridden click handlers, and it tracks the current filter. A
 * UnitStateHelper is added to this object the first time it is needed, either in Start or through
 * getUnitStateHelper, and is reused after that. The open info window is kept in
 * m_currentInfoWindow, and each close handler destroys it and re-enables scroll input. Filter
 * buttons report their clicks here, and a switch to a new filter is broadcast through
 * onChangeFilterEvent before the scroll is refilled.
 */
using UnityEngine;

public class BaseGarageController : MonoBehaviour
{

    protected UnitStateHelper m_unitStateHelper;

    [SerializeField]
    protected float m_elementAfterClickMoveTime = 0.5f;

    [SerializeField]
    protected tk2dUIItem m_scrollUIItem = null;

    [SerializeField]
    protected StaticScrollArea m_garageScroll = null;

    [SerializeField]
    protected Transform m_afterClickScrollElementPosition = null;

    [SerializeField]
    protected GameObject m_afterClickZone = null;

    [SerializeField]
    protected GameObject m_afterClickInfoZone = null;

    [SerializeField]
    protected GarageScrollElement m_vehicleElementPrefab = null;

    [SerializeField]
    protected GarageScrollElement m_crewElementPrefab = null;

    [SerializeField]
    protected tk2dTextMesh m_unlockedTipText = null;

    public System.Action<GarageFilter> onChangeFilterEvent = null;


    protected bool m_IsScroolInteracted = true;

    protected VehicleUnion m_activeVehicleElement = null;
    protected CrewUnion m_activeCrewElement = null;

    protected GarageScrollElement m_scrollElementFake = null;
    protected GameObject m_currentInfoWindow = null;

    protected GarageFilter.FilterType m_currentFilterType = GarageFilter.FilterType.NONE;

    public UnitStateHelper getUnitStateHelper()
    {
        // Calling setup here makes sure the helper exists even when this is called before Start
        // runs.
        setupUnitStateHelper();
        return m_unitStateHelper;
    }

    /// <summary>
    /// Текущий тип выбранного фильтра (т.е. категории)
    /// </summary>
    public GarageFilter.FilterType currentFilterType
    {
        get
        {
            return m_currentFilterType;
        }
    }
    protected void setupUnitStateHelper()
    {
        // The null check makes the helper get created and set up only once per controller.
        if (m_unitStateHelper == null)
        {
            m_unitStateHelper = gameObject.AddComponent<UnitStateHelper>();


            // The three forced updates must run before setup(), which recalculates the states from
            // them.
            m_unitStateHelper.forceUpdateVehicleDamagedState();
            m_unitStateHelper.forceUpdateVehicleUpgradeState();
            m_unitStateHelper.forceUpdateCrewUpgradeState();

            //потом пересчитываем состояния
            m_unitStateHelper.setup();
        }
    }

    protected virtual void Start()
    {
        setupUnitStateHelper();
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    ///    При нажатии по элементу в очереди
    /// </summary>
    /// <param name="scrollElement"></param>
    public virtual void onGarageItemClick(GarageScrollElement scrollElement)
    {
    }
    /// <summary>
	/// Вернем гараж в обычное состояние
	/// </summary>
	public virtual void onAfterClickZoneClick()
	{
        returnToNormalState();

		if(m_currentInfoWindow)
		{
			UnityEngine.Object.Destroy(m_currentInfoWindow);
			m_currentInfoWindow = null;
		}
	}
	
	protected virtual void returnToNormalState()
	{
		m_activeVehicleElement = null;
		
		m_IsScroolInteracted = false;

		// The Convoy screen's picker never sets m_scrollElementFake.
		if (m_scrollElementFake != null)
		{
			UnityEngine.Object.Destroy (m_scrollElementFake.gameObject);
		}
		
		m_scrollElementFake = null;
		// This undoes the scroll lock that a subclass applies when an element is clicked.
		m_scrollUIItem.enabled = true;

        m_afterClickZone.SetActive(false);
	}
    
    public virtual void onUseButtonClick(GarageScrollElement scrollElement)
    {
    }

    public virtual void onInfoButtonClick(GarageScrollElement scrollElement)
    {
        // The info zone is optional, and without it this does nothing.
        if(m_afterClickInfoZone != null)
		{
			m_afterClickInfoZone.SetActive(true);
		}
    }

    public virtual void onAfterClickInfoZoneClick()
    {
        if(m_afterClickInfoZone != null)
		{
			m_afterClickInfoZone.SetActive(false);
		}
        
        if(m_currentInfoWindow)
		{
			UnityEngine.Object.Destroy(m_currentInfoWindow);
			m_currentInfoWindow = null;
		}
        
      
        
        m_scrollUIItem.enabled = true;
    }

    public virtual void onBackInfoClick()
	{
		if(m_currentInfoWindow)
		{
			UnityEngine.Object.Destroy(m_currentInfoWindow);
			m_currentInfoWindow = null;
		}
        
        m_afterClickInfoZone.SetActive(false);
        m_scrollUIItem.enabled = true;
    }

    public virtual void onFilterButtonClick(GarageFilter filterType)
    {
        // The button flips its own state before calling here, so false means the user switched
        // this filter off and the list goes back to unfiltered.
        if (!filterType.state)
        {
            m_currentFilterType = GarageFilter.FilterType.NONE;
            m_garageScroll.reFillScroll();
        }
        else
        if (m_currentFilterType != filterType.getFilterType() && filterType.state)
        {
            m_currentFilterType = filterType.getFilterType();
            // Each enabled GarageFilter subscribes, so the other buttons switch themselves off
            // before the refill.
            onChangeFilterEvent(filterType);
            m_garageScroll.reFillScroll();
        }
    }
}
