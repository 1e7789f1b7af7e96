/*
 * Convoy slot that shows one vehicle or an empty state, plus a broken marker and a repair cost
 * button. The controller fills it through vehicleElementData on Start and on onReloadAllSlots, and
 * the setter switches visuals and rebuilds the preview. A UnitStateHelper given through
 * setupStateListeners reports recovery progress. That progress updates the hard currency cost
 * shown, and when recovery finishes for this vehicle's id the broken state is cleared.
 */
using UnityEngine;

public class VehicleSlot : ConvoySlot 
{
    protected VehicleUnion m_elementVehicleData;

    /// <summary>
    /// Kept so that OnDestroy can unsubscribe from the same helper.
    /// </summary>
    private UnitStateHelper m_stateHelper;

    public VehicleUnion vehicleElementData 
    {
        get { return m_elementVehicleData;}
        // For null, setupEmptyState(true) also destroys the preview object and clears the stored
        // data.
        set 
        {
            if(value != null)
            {
                setupEmptyState(false);
                m_elementVehicleData = value;
                updateVehicleVisual();
            }
            else
            {
                m_elementVehicleData = value;
                setupEmptyState(true);
            }
        }
    }

    [SerializeField]
    private Transform m_obgPosition;

    [SerializeField]
    private tk2dSprite m_bgrEmpty;
    [SerializeField]
    private tk2dSprite m_bgrTier;
    [SerializeField]
    private tk2dTextMesh m_levelText;
    [SerializeField]
    private tk2dTextMesh m_nameText;

    [SerializeField]
    protected RepairSkipCostButtonController m_repairSkipCostButtonController;

    [SerializeField]
    private GameObject m_brokenIcon;

    private GameObject m_visualObject;

    private GarageItemSpriteSettings m_garageItemSpriteSettings;

    void Start() 
    {
        m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");

        m_convoyController.loadSlot(this);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void updateVehicleVisual()
    {
        if (m_garageItemSpriteSettings == null)
        {
            // Loaded on demand, because the setter can run before Start.
            m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
        }

        int vehicleId = vehicleElementData.BasicBodyId;

        // Only one preview exists at a time. The old one is destroyed before a new one is created
        // under m_obgPosition at its local origin.
        if (m_visualObject != null)
        {
            GameObject.Destroy(m_visualObject);
        }

        m_visualObject = m_garageItemSpriteSettings.createBasicVehicleRepresentation(vehicleElementData.BasicVehicleId);
        m_visualObject.transform.parent = m_obgPosition;
        m_visualObject.transform.localPosition = Vector3.zero;

        m_bgrTier.SetSprite(m_garageItemSpriteSettings.getVehicleTierBGRSpriteConvoySlots(vehicleElementData.Tier));

        m_bgrEmpty.gameObject.SetActive(false);

        m_levelText.text = "Level " + vehicleElementData.Level.ToString();
        m_nameText.text = vehicleElementData.Name;

        setIsBroken(vehicleElementData.IsBroken == 1);

        // The repair cost comes from the level progression config for the vehicle's level and
        // tier.
        VehicleConfigForLevel vehicleConfig = DBProvider.instance<I_LevelProgressionProvider>().getVehicleConfigForLevelAndTier(vehicleElementData.Level, vehicleElementData.Tier);

        // A nonzero cost is paid in soft currency and shown at once. A zero cost switches to hard
        // currency, whose text onVehicleRecoverTimeUpdate fills in later from the remaining time.
        if (vehicleConfig.RepairCost != 0)
        {
            m_repairSkipCostButtonController.setCurrencyType(CurrencyType.SOFT);
            m_repairSkipCostButtonController.skipRepairCostText.text = vehicleConfig.RepairCost.ToString();
        }
        else
        {
            m_repairSkipCostButtonController.setCurrencyType(CurrencyType.HARD);
        }
    }

    public void onSlotClick()
    {
        m_convoyController.onSlotClick(this);
    }

    private void OnEnable()
    {
        m_convoyController.onReloadAllSlots -= onReloadAllSlots;
        m_convoyController.onReloadAllSlots += onReloadAllSlots;
    }

    private void OnDisable()
    {
        m_convoyController.onReloadAllSlots -= onReloadAllSlots;
    }

    void OnDestroy()
    {
        // Unsubscribes only if a helper was ever set.
        if(m_stateHelper != null)
        {
            m_stateHelper.onVehicleRecoverFinished -= onVehicleRecoverFinished;
            m_stateHelper.onVehicleRecoverTimeUpdate -= onVehicleRecoverTimeUpdate;
        }
    }

    public void setupEmptyState(bool state)
    {
        if(state)
        {
            // The empty state also clears the stored data, so refresh and the recovery handlers
            // treat the slot as empty afterwards.
            Destroy(m_visualObject);
            m_bgrTier.gameObject.SetActive(false);
            m_bgrEmpty.gameObject.SetActive(true);
            m_levelText.gameObject.SetActive(false);
            m_nameText.gameObject.SetActive(false);
            m_brokenIcon.SetActive(false);
            m_elementVehicleData = null;
        }
        else
        {
            m_bgrTier.gameObject.SetActive(true);
            m_bgrEmpty.gameObject.SetActive(false);
            m_levelText.gameObject.SetActive(true);
            m_nameText.gameObject.SetActive(true);
        }
    }

    public override void saveSlotPosition(int newSlotId)
    {
        m_convoyController.saveSlotPosition(this, newSlotId);
    }

    public void onRepairClick()
    {
        m_convoyController.onRepairButtonClick(this);
    }

    public void onReloadAllSlots()
    {
        m_convoyController.loadSlot(this);
    }

    public void refresh()
    {
        if(m_elementVehicleData != null)
        {
            m_elementVehicleData = GarageDBHelper.getVehicleData(0, m_elementVehicleData.Id);
            updateVehicleVisual();
        }
    }

    public void setIsBroken(bool isBroken)
    {
        m_brokenIcon.SetActive(isBroken);
    }

    public void setupStateListeners(UnitStateHelper stateHelper)
    {
        m_stateHelper = stateHelper;

        // Removing before adding keeps a single subscription per handler if this is called again
        // with the same helper.
        stateHelper.onVehicleRecoverFinished -= onVehicleRecoverFinished;
        stateHelper.onVehicleRecoverFinished += onVehicleRecoverFinished;

        stateHelper.onVehicleRecoverTimeUpdate -= onVehicleRecoverTimeUpdate;
        stateHelper.onVehicleRecoverTimeUpdate += onVehicleRecoverTimeUpdate;
    }

    public void onVehicleRecoverFinished(int id)
    {
        // The handlers receive events for all vehicles, so the id is checked. On a match, the
        // broken flags on the held data are cleared in memory.
        if(m_elementVehicleData != null && m_elementVehicleData.Id == id)
        {
            setIsBroken(false);

            m_elementVehicleData.IsBroken = 0;
            m_elementVehicleData.RecoverFinishTime = 0;
        }
    }

    public void onVehicleRecoverTimeUpdate(int id, System.TimeSpan timeSpan)
    {
        if(m_elementVehicleData != null && m_elementVehicleData.Id == id)
        {
            // Only a hard currency cost depends on the time left; a soft cost stays at its
            // configured value.
            if (m_repairSkipCostButtonController.getCurrencyType() == CurrencyType.HARD)
            {
                m_repairSkipCostButtonController.skipRepairCostText.text = GameCurrencyCalculator.getHardCurrencyValueForSkipTimer(timeSpan).ToString();     
            }
        }
    }

    public int getRepairCostValue()
    {
        // Reads back whatever the button shows; Int32.Parse throws if that text is not a whole
        // number.
        return System.Int32.Parse(m_repairSkipCostButtonController.skipRepairCostText.text);
    }

    public CurrencyType getRepairCurrencyType()
    {
        return m_repairSkipCostButtonController.getCurrencyType();
    }
}
