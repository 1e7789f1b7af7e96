using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Supplies rows to the garage's static scroll area: rows of the player's vehicles first, then one
/// text divider row, then rows of locked vehicles, both under the garage's current filter. Rows are
/// built in call order, so the cursor fields below carry state between calls.
/// </summary>
public class VehicleScrollDelegare : StaticScrollArea.StaticScrollAreaDelegate
{
    [SerializeField]
    protected GarageScrollRow rowTemplate;
    [SerializeField]
    protected GarageScrollTextRow textRowTemplate;
    [SerializeField]
    protected BaseGarageController m_garageController;

    [SerializeField]
    protected float m_scrollBetweenObjectsOffset = 0.1f;
    [SerializeField]
    protected float m_scrollStartOffset = 0.1f;
    [SerializeField]
    protected float m_scrollEndOffset = 0.1f;
    [SerializeField]
    private Transform m_visibleAreaLengthMarker;

    private int m_itemsCountInRow = 4;
    /// <summary>
    /// Rows to supply, the divider row included.
    /// </summary>
    private int m_itemsCount;
    private bool m_isFull;
    private bool m_nextMustBeLine;
    private int m_lastIndex;
    private int m_lastIndexLocked;
    private bool m_startSetupLocked;

    private float m_screenWidth;

    private ConvoyData m_convoyData;

    private List<VehicleUnion> m_availableVehiclesData = new List<VehicleUnion>();
    private List<VehicleUnion> m_lockedVehiclesData = new List<VehicleUnion>();

    private void Start()
    {
        // The screen width in world units decides whether a row holds four or five cells.
        m_screenWidth = Camera.main.gameObject.GetComponent<tk2dCamera>().ScreenExtents.width;

        init();
    }

    private void init()
    {
        m_availableVehiclesData = GarageDBHelper.getOpenVehiclesData(0, m_garageController.currentFilterType);
        m_lockedVehiclesData = GarageDBHelper.getLockedVehiclesData(0, m_garageController.currentFilterType);

        // With no open vehicle the very first row is the divider, and every later row takes
        // locked vehicles.
        if (m_availableVehiclesData.Count == 0)
        {
            m_nextMustBeLine = true;
            m_startSetupLocked = true;
        }

        m_itemsCountInRow = 4;
        // A width of 7.1 or more gives five cells per row.
        if (m_screenWidth >= 7.1f)
        {
            m_itemsCountInRow = 5;
        }

        // Whole rows: for example 6 vehicles at 5 per row take 2 rows.
        int availableRows = (m_availableVehiclesData.Count + m_itemsCountInRow - 1) / m_itemsCountInRow;
        int lockedRows = (m_lockedVehiclesData.Count + m_itemsCountInRow - 1) / m_itemsCountInRow;

        m_itemsCount = availableRows + lockedRows;
        // The divider stands before the locked rows, so it exists only when they do.
        if (lockedRows != 0)
        {
            m_itemsCount++;
        }

        // With no vehicle at all the content counts as full at once, so no rows are requested.
        if (m_itemsCount == 0)
        {
            m_isFull = true;
        }

        Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
        // The convoy JSON is parsed once here and used to mark which cells are in the convoy.
        m_convoyData = JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData);
    }

    /// <summary>
    /// Must be called with increasing indexes after reset(), because each call consumes the next
    /// vehicles from the cursors.
    /// </summary>
    public override ItemTemplate getScrollableAreaItemTemplate(int index)
    {
        ItemTemplate template = new ItemTemplate();

        // The divider row takes no vehicle; the row after it starts the locked list.
        if (m_nextMustBeLine)
        {
            GameObject go = Instantiate(textRowTemplate.gameObject);
            template.item = go;
            template.itemStride = textRowTemplate.getRowLayuout().GetMaxBounds().y - textRowTemplate.getRowLayuout().GetMinBounds().y;

            m_nextMustBeLine = false;
        }
        else
        {
            GameObject go = Instantiate(rowTemplate.gameObject);
            template.item = go;
            GarageScrollRow currentRow = go.GetComponent<GarageScrollRow>();

            if (!m_startSetupLocked)
            {
                for (int i = 0; i < m_itemsCountInRow; i++)
                {
                    GarageScrollElement cell = currentRow.addVehicleCell();

                    // Open vehicles are used up: this cell and the rest of the row are hidden.
                    if (m_lastIndex >= m_availableVehiclesData.Count)
                    {
                        cell.gameObject.SetActive(false);
                    }
                    else
                    {
                        cell.vehicleElementData = m_availableVehiclesData[m_lastIndex];
                        cell.setupStateListeners(m_garageController.getUnitStateHelper());

                        int cellIndex = m_convoyData.vehicleIdElements.FindIndex(x => x.elementId == cell.vehicleElementData.Id);
                        cell.setInConvoyVisual(cellIndex != -1);

                        cell.m_onScrollElementClick.AddListener(m_garageController.onGarageItemClick);

                        m_lastIndex++;
                    }
                }

                // The divider follows the last open vehicle when locked vehicles exist.
                if (m_lastIndex >= m_availableVehiclesData.Count && m_lockedVehiclesData.Count != 0)
                {
                    m_nextMustBeLine = true;
                    m_startSetupLocked = true;
                }
            }
            else
            {
                // Locked cells get no click or state listeners, so tapping them does nothing here.
                for (int i = 0; i < m_itemsCountInRow; i++)
                {
                    GarageScrollElement cell = currentRow.addVehicleCell();

                    if (m_lastIndexLocked >= m_lockedVehiclesData.Count)
                    {
                        cell.gameObject.SetActive(false);
                    }
                    else
                    {
                        cell.vehicleElementData = m_lockedVehiclesData[m_lastIndexLocked];
                        cell.isLocked = true;

                        m_lastIndexLocked++;
                    }
                }
            }

            template.itemStride = rowTemplate.getRowLayuout().GetMaxBounds().y - rowTemplate.getRowLayuout().GetMinBounds().y;
        }

        // Full once the last row, counted with the divider, is built.
        if (index >= m_itemsCount - 1)
        {
            m_isFull = true;
        }

        return template;
    }

    public override float getScrollBetweenObjectsOffset()
    {
        return m_scrollBetweenObjectsOffset;
    }

    public override float getScrollStartOffset()
    {
        return m_scrollStartOffset;
    }

    public override float getScrollEndOffset()
    {
        return m_scrollEndOffset;
    }

    public override bool getIsScrollContentFull()
    {
        return m_isFull;
    }

    public override float getVisibleAreaLength(Transform scrollTopPosition)
    {
        return scrollTopPosition.position.y - m_visibleAreaLengthMarker.position.y;
    }

    /// <summary>
    /// Clears all cursors and reloads both lists under the current filter, so the next build starts
    /// again from the first open vehicle.
    /// </summary>
    public override void reset()
    {
        m_isFull = false;
        m_nextMustBeLine = false;
        m_lastIndex = 0;
        m_lastIndexLocked = 0;
        m_startSetupLocked = false;
        init();
    }
}
