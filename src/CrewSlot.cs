/*
 * Convoy slot that shows one crew member or an empty state. On Start, and whenever the controller
 * raises onReloadAllSlots, it asks the controller to load it, which sets crewElementData. The
 * setter switches between the empty and filled visuals and rebuilds the preview.
 */
using UnityEngine;

public class CrewSlot : ConvoySlot 
{
    protected CrewUnion m_elementCrewData;

    public CrewUnion crewElementData 
    {
        get { return m_elementCrewData;}
        // A non-null value shows the filled parts and rebuilds the visual. Null only shows the
        // empty background; any earlier preview object stays but is hidden along with
        // m_previewSlot.
        set 
        {
            if(value != null)
            {
                m_elementCrewData = value;
                setupEmptyState(false);
                updateCrewVisual();
            }
            else
            {
                m_elementCrewData = value;
                setupEmptyState(true);
            }
        }
    }

    [SerializeField]
    private Transform m_previewSlot;

    [SerializeField]
    private tk2dSprite m_bgrEmpty;
    [SerializeField]
    private tk2dSprite m_bgrTier;
    [SerializeField]
    private tk2dTextMesh m_levelText;
    [SerializeField]
    private tk2dTextMesh m_nameText;

    private GameObject m_visualObject;

    private GarageItemSpriteSettings m_garageItemSpriteSettings;

	// Use this for initialization
	void Start() 
    {
        m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");

        m_convoyController.loadSlot(this);
	}

    // Update is called once per frame
    void Update()
    {

    }

    private void updateCrewVisual()
    {
        // The setter can run before Start has loaded the settings, so they are loaded here on
        // demand.
        if (m_garageItemSpriteSettings == null)
        {
            m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
        }

        // Only one preview object exists at a time. The previous one is destroyed before a new one
        // is parented to m_previewSlot at its local origin.
        if (m_visualObject != null)
        {
            GameObject.Destroy(m_visualObject);
        }

        m_visualObject = m_garageItemSpriteSettings.createCrewTypeRepresentation(crewElementData.CrewTypeDataId);
        m_visualObject.transform.parent = m_previewSlot;
        m_visualObject.transform.localPosition = Vector3.zero;

        m_bgrTier.SetSprite(m_garageItemSpriteSettings.getCrewTierBGRSpriteConvoySlots(crewElementData.Tier));

        m_bgrEmpty.gameObject.SetActive(false);

        m_levelText.text = "Level " + crewElementData.Level.ToString();
        m_nameText.text = crewElementData.Name;
    }

    public void onSlotClick()
    {
        m_convoyController.onSlotClick(this);
    }

    private void OnEnable()
    {
        // Removing before adding keeps a single subscription if the slot is enabled repeatedly.
        m_convoyController.onReloadAllSlots -= onReloadAllSlots;
        m_convoyController.onReloadAllSlots += onReloadAllSlots;
    }

    private void OnDisable()
    {
        m_convoyController.onReloadAllSlots -= onReloadAllSlots;
    }

    public void setupEmptyState(bool state)
    {
        if(state)
        {
            m_previewSlot.gameObject.SetActive(false);
            m_bgrTier.gameObject.SetActive(false);
            m_bgrEmpty.gameObject.SetActive(true);
            m_levelText.gameObject.SetActive(false);
            m_nameText.gameObject.SetActive(false);
        }
        else
        {
            m_previewSlot.gameObject.SetActive(true);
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

    public void onReloadAllSlots()
    {
        m_convoyController.loadSlot(this);
    }

    /// <summary>
    /// Re-reads the crew member by id so the visual reflects a changed level or tier; an empty slot
    /// is left as it is.
    /// </summary>
    public void refresh()
    {
        if(m_elementCrewData != null)
        {
            m_elementCrewData = GarageDBHelper.getCrewData(0, m_elementCrewData.Id);
            updateCrewVisual();
        }
    }
}
