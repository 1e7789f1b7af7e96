/*
 * Feeds a StaticScrollArea with rows of garage cells, listing either the open vehicles or the open
 * crew depending on the convoy controller's selector type. Start reads the screen width and calls
 * init. init loads the list, derives the row count and parses the current convoy so that cells can
 * be marked as already in it. The scroll area then asks for rows by index. m_lastIndex is a cursor
 * shared across those calls, so each row takes the next items in list order, and reset rewinds the
 * cursor and reloads before rows are requested again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConvoyScrollDelegare : StaticScrollArea.StaticScrollAreaDelegate
{   
    [SerializeField]
    protected GarageScrollRow rowTemplate;

    [SerializeField]
    protected GarageScrollTextRow textRowTemplate;

    [SerializeField]
    protected ConvoyController m_convoyController;

    [SerializeField]
    private Transform m_visibleAreaLengthMarker;

    [SerializeField]
    protected float m_scrollBetweenObjectsOffset = 0.1f;

    [SerializeField]
    protected float m_scrollStartOffset = 0.1f;

    [SerializeField]
    protected float m_scrollEndOffset = 0.1f;

    /// <summary>
    /// Number of rows needed for the loaded list; it is compared against the requested index to set
    /// m_isFull.
    /// </summary>
    private int m_itemsCount;

    /// <summary>
    /// Reported through getIsScrollContentFull; init sets it at once when the loaded list is empty.
    /// </summary>
    private bool m_isFull;

    private int m_itemsCountInRow = 4;

    private bool m_nextMustBeLine;

    /// <summary>
    /// Position in the loaded list of the next item to place in a cell; it advances across rows and
    /// only reset rewinds it.
    /// </summary>
    private int m_lastIndex;

    private List<VehicleUnion> m_availableVehiclesData = new List<VehicleUnion>();

    private List<CrewUnion> m_availableCrewsData = new List<CrewUnion>();

    private Convoy m_convoy;

    private ConvoyData m_convoyData;

    private float m_screenWidth;

    private void Start()
    {
        // Stored before init runs, because init picks the row width from it; reset reuses this
        // stored value.
        m_screenWidth = (Camera.main.gameObject.gameObject.GetComponent(typeof(tk2dCamera)) as tk2dCamera).ScreenExtents.width;
        init();
    }

    private void init()
    {
        m_itemsCountInRow = 4;

        // Wider screens get five cells per row instead of four.
        if(m_screenWidth >= 7.1f)
        {
            m_itemsCountInRow = 5;
        }
     
        if (m_convoyController.selectorType == ConvoyController.SelectorType.VEHICLE)
        {
            m_availableVehiclesData = GarageDBHelper.getOpenVehiclesData(0, m_convoyController.currentFilterType);

            // Both operands are ints, so the division already truncates and CeilToInt receives a
            // whole number; the check below adds the partial row. For 11 vehicles at 4 per row: 11
            // / 4 = 2, and 2 * 4 = 8 < 11, so there are 3 rows.
            int itCount = Mathf.CeilToInt(m_availableVehiclesData.Count / m_itemsCountInRow);

            if (itCount * m_itemsCountInRow < m_availableVehiclesData.Count)
            {
                itCount++;
            }
           
            m_itemsCount = itCount;
            if (m_itemsCount == 0)
            {
                m_isFull = true;
            }
        }
        else
        {
            m_availableCrewsData = GarageDBHelper.getOpenCrewData(0);

            int itCount = Mathf.CeilToInt(m_availableCrewsData.Count / m_itemsCountInRow);

            if(itCount * m_itemsCountInRow < m_availableCrewsData.Count)
            {
                itCount++;
            }

            m_itemsCount = itCount;
            if (m_itemsCount == 0)
            {
                m_isFull = true;
            }
        }

        // The convoy layout is kept as JSON in the record; the parsed ConvoyData lists the element
        // ids already placed, which are used to mark cells.
        m_convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);

        m_convoyData = JsonUtility.FromJson<ConvoyData>(m_convoy.ConvoyData);
    }

    void OnDrawGizmosSelected()
    {
        // Editor aid that marks the bottom-left and top-right viewport corners of the main camera
        // at its near clip plane.
        Vector3 trackerLP = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
        Vector3 trackerRP = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));


        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(trackerLP, 0.2f);
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(trackerRP, 0.2f);
    }

    private void Update()
    { 
    }

    /// <summary>
    /// Builds one row per call. The row is instantiated from a template and filled with
    /// m_itemsCountInRow cells taken from m_lastIndex onward. Its stride is the vertical extent of
    /// the template layout's bounds. Calls must come in row order, because the index argument only
    /// decides fullness and never picks items.
    /// </summary>
    public override ItemTemplate getScrollableAreaItemTemplate(int index)
    {
        ItemTemplate template = new ItemTemplate();        

        // When set, the next request yields a text row that consumes no items, and the flag
        // clears.
        if (m_nextMustBeLine)
        {
            GameObject go = GameObject.Instantiate(textRowTemplate.gameObject) as GameObject;
            template.item = go;
            template.itemStride = textRowTemplate.getRowLayuout().GetMaxBounds().y - textRowTemplate.getRowLayuout().GetMinBounds().y;
            m_nextMustBeLine = false;
        }
        else 
        {
            GameObject go = GameObject.Instantiate(rowTemplate.gameObject) as GameObject;
            template.item = go;

            GarageScrollRow instance = go.GetComponent<GarageScrollRow>();

            for (int i = 0; i < m_itemsCountInRow; i++)
            {
                // The cell kind follows from whether the vehicle list has entries. In crew mode
                // init never fills that list, and reset clears both lists before init, so crew
                // rows get crew cells.
                if(m_availableVehiclesData.Count != 0)
                {
                    GarageScrollElement cell = instance.addVehicleCell() as GarageScrollElement;

                    // Once the list runs out, the remaining cells of the last row are still added
                    // but deactivated, so the row keeps its full width.
                    if (m_lastIndex < m_availableVehiclesData.Count)
                    {
                        VehicleUnion vehicle = m_availableVehiclesData[m_lastIndex];
                        cell.vehicleElementData = vehicle;
                        int elementIndex = m_convoyData.vehicleIdElements.FindIndex(x => x.elementId == cell.vehicleElementData.Id);

                        // A cell counts as in the convoy when its id appears among the convoy
                        // data's vehicle elements.
                        if (elementIndex == -1)
                        {
                            cell.setInConvoyVisual(false);
                        }
                        else
                        {
                            cell.setInConvoyVisual(true);
                        }

                        // Each filled cell listens to the controller's state helper and reports
                        // its clicks to the controller.
                        cell.setupStateListeners(m_convoyController.getUnitStateHelper());
                        cell.m_onScrollElementClick.AddListener(m_convoyController.onGarageItemClick);
                        m_lastIndex ++;
                    }
                    else 
                    {
                        cell.gameObject.SetActive(false);
                    }
                }
                else
                {
                    GarageScrollElement cell = instance.addCrewCell() as GarageScrollElement;

                    if (m_lastIndex < m_availableCrewsData.Count)
                    {
                        CrewUnion crew = m_availableCrewsData[m_lastIndex];
                        cell.crewElementData = crew;
                        int elementIndex = m_convoyData.crewIdElements.FindIndex(x => x.elementId == cell.crewElementData.Id);
                       
                        if (elementIndex == -1)
                        {
                            cell.setInConvoyVisual(false);
                        }
                        else
                        {
                            cell.setInConvoyVisual(true);
                        }

                        cell.setupStateListeners(m_convoyController.getUnitStateHelper());
                        cell.m_onScrollElementClick.AddListener(m_convoyController.onGarageItemClick);
                        m_lastIndex ++;
                    }
                    else 
                    {
                        cell.gameObject.SetActive(false);
                    }
                }
            }

            template.itemStride = rowTemplate.getRowLayuout().GetMaxBounds().y - rowTemplate.getRowLayuout().GetMinBounds().y;
        }  

        // Fullness is set only after a row is built. With 3 rows, the call for index 3 still
        // produces a row, and all of its cells lie past the data and are hidden.
        if (index >= m_itemsCount) {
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

    /// <summary>
    /// Vertical distance from the scroll top down to the marker; it is positive while the marker
    /// sits below the top.
    /// </summary>
    public override float getVisibleAreaLength(Transform scrollTopPosition)
    {
        return scrollTopPosition.position.y - m_visibleAreaLengthMarker.position.y;
    }

    /// <summary>
    /// Clears the cursor and flags and reloads the lists, so the next row requested starts again at
    /// the first item.
    /// </summary>
    public override void reset()
    {
        m_isFull = false;
        m_nextMustBeLine = false;
        m_lastIndex = 0;
        m_availableVehiclesData.Clear();
        m_availableCrewsData.Clear();
        init();
    }
}
