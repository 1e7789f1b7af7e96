/*
 * Feeds a StaticScrollArea with the crew garage list: open crew in rows of cells, then, if locked
 * crew exist, one text divider row followed by rows of locked cells. init loads both crew lists
 * and the player's convoy, and picks four or five cells per row from the camera's screen width.
 * The scroll area asks for items one at a time, and each call builds the next row from running
 * indices, so items must be requested in order. reset rewinds that state and reloads the data, and
 * getIsScrollContentFull reports when the last row has been built.
 */
using UnityEngine;

public class CrewScrollDelegare : StaticScrollArea.StaticScrollAreaDelegate
{
    [SerializeField]
    protected GarageScrollRow rowTemplate;
    [SerializeField]
    protected GarageScrollTextRow textRowTemplate;
    [SerializeField]
    protected BaseGarageController m_crewWindowController;

    [SerializeField]
    protected float m_scrollBetweenObjectsOffset = 0.1f;
    [SerializeField]
    protected float m_scrollStartOffset = 0.1f;
    [SerializeField]
    protected float m_scrollEndOffset = 0.1f;
    [SerializeField]
    private Transform m_visibleAreaLengthMarker;

    /// <summary>
    /// This is a float so that the row divisions in init are done in floating point. It is 4
    /// normally and 5 on wider screens.
    /// </summary>
    private float m_itemsCountInRow = 4;
    /// <summary>
    /// Total rows of cells across both lists, not counting the divider row.
    /// </summary>
    private int m_itemsCount;
    private bool m_isFull;
    /// <summary>
    /// Set when the next item to build is the divider, and cleared as soon as the divider is built.
    /// </summary>
    private bool m_nextMustBeLine;
    /// <summary>
    /// m_lastIndex and m_lastIndexLocked are the next unshown positions in the open and locked
    /// lists, advanced each time a cell is filled.
    /// </summary>
    private int m_lastIndex;
    private int m_lastIndexLocked;
    /// <summary>
    /// Once true, rows are filled from the locked list instead of the open one.
    /// </summary>
    private bool m_startSetupLocked;

    private float m_screenWidth;

    private Convoy m_convoy;
    private ConvoyData m_convoyData;

    private System.Collections.Generic.List<CrewUnion> m_availableCrewsData = new System.Collections.Generic.List<CrewUnion>();
    private System.Collections.Generic.List<CrewUnion> m_lockedCrewsData = new System.Collections.Generic.List<CrewUnion>();

    private void Start()
    {
        // The screen width must be read before init, because init uses it to choose the row size.
        m_screenWidth = Camera.main.gameObject.gameObject.GetComponent<tk2dCamera>().ScreenExtents.width;

        init();
    }

    private void init()
    {
        m_lockedCrewsData = GarageDBHelper.getLockedCrewData(0);
        m_availableCrewsData = GarageDBHelper.getOpenCrewData(0);

        // With no open crew, the list starts straight away with the divider and then the locked
        // rows.
        if (m_availableCrewsData.Count == 0)
        {
            m_nextMustBeLine = true;
            m_startSetupLocked = true;
        }

        m_itemsCountInRow = 4;
        // Example: a screen 7.5 units wide gives five cells per row; a width below 7.1 keeps four.
        if (m_screenWidth >= 7.1f)
        {
            m_itemsCountInRow = 5;
        }

        // The division is float, so CeilToInt already rounds up: 9 open crew at four per row gives
        // 2.25, hence 3 rows. The following check adds a row only if that rounding ever falls
        // short.
        int availableRows = Mathf.CeilToInt(m_availableCrewsData.Count / m_itemsCountInRow);
        if (availableRows * m_itemsCountInRow < m_availableCrewsData.Count)
        {
            ++availableRows;
        }

        int lockedRows = Mathf.CeilToInt(m_lockedCrewsData.Count / m_itemsCountInRow);
        if (lockedRows * m_itemsCountInRow < m_lockedCrewsData.Count)
        {
            ++lockedRows;
        }

        m_itemsCount = availableRows;
        m_itemsCount += lockedRows;

        // If both lists are empty, the content reports full before any item is built.
        if (m_itemsCount == 0)
        {
            m_isFull = true;
        }

        // The player's convoy is loaded so that each open crew cell can be marked as in the convoy
        // or not.
        m_convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, 0);
        m_convoyData = JsonUtility.FromJson<ConvoyData>(m_convoy.ConvoyData);
    }

    private void OnDrawGizmosSelected()
    {
        Vector3 vector3Min = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, Camera.main.nearClipPlane));
        Vector3 vector3Max = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane));

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(vector3Min, 0.2f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(vector3Max, 0.2f);
    }

    private void Update()
    {
    }

    /// <summary>
    /// Builds the next item from the running state; index is used only to decide when the content
    /// is full. Example with 5 open and 2 locked crew at four per row: index 0 is a row of four
    /// open crew, index 1 holds the fifth with three hidden cells, index 2 is the divider and index
    /// 3 is the locked row.
    /// </summary>
    public override StaticScrollArea.StaticScrollAreaDelegate.ItemTemplate getScrollableAreaItemTemplate(int index)
    {
        StaticScrollArea.StaticScrollAreaDelegate.ItemTemplate template = new StaticScrollArea.StaticScrollAreaDelegate.ItemTemplate();

        if (m_nextMustBeLine)
        {
            GameObject go = Instantiate(textRowTemplate.gameObject);
            template.item = go;
            // The item stride is the row layout's vertical extent, its max y minus its min y.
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
                    GarageScrollElement cell = currentRow.addCrewCell();

                    // When the open list runs out mid-row, the rest of the row's cells are hidden,
                    // and if locked crew exist the divider comes next.
                    if (m_lastIndex >= m_availableCrewsData.Count)
                    {
                        cell.gameObject.SetActive(false);

                        if (m_lockedCrewsData.Count != 0)
                        {
                            m_nextMustBeLine = true;
                            m_startSetupLocked = true;
                        }
                    }
                    else
                    {
                        CrewUnion crewData = m_availableCrewsData[m_lastIndex];
                        cell.crewElementData = crewData;
                        cell.setupStateListeners(m_crewWindowController.getUnitStateHelper());

                        // A cell counts as in the convoy when its crew Id appears among the
                        // convoy's crewIdElements.
                        int cellIndex = m_convoyData.crewIdElements.FindIndex(x => x.elementId == cell.crewElementData.Id);
                        if (cellIndex == -1)
                        {
                            cell.setInConvoyVisual(false);
                        }
                        else
                        {
                            cell.setInConvoyVisual(true);
                        }

                        cell.m_onScrollElementClick.AddListener(m_crewWindowController.onGarageItemClick);

                        m_lastIndex++;
                    }
                }

                // Covers a last open row that fills exactly, such as 8 open crew at four per row,
                // where the in-loop branch never runs.
                if (m_lastIndex >= m_availableCrewsData.Count && m_lockedCrewsData.Count != 0)
                {
                    m_nextMustBeLine = true;
                    m_startSetupLocked = true;
                }
            }
            else
            {
                for (int i = 0; i < m_itemsCountInRow; i++)
                {
                    GarageScrollElement cell = currentRow.addCrewCell();

                    // Cells past the end of the locked list are hidden.
                    if (m_lastIndexLocked >= m_lockedCrewsData.Count)
                    {
                        cell.gameObject.SetActive(false);
                    }
                    else
                    {
                        CrewUnion crewData = m_lockedCrewsData[m_lastIndexLocked];
                        cell.crewElementData = crewData;
                        // Locked cells get no state listeners, no convoy mark and no click
                        // handler, unlike open cells.
                        cell.isLocked = true;

                        m_lastIndexLocked++;
                    }
                }
            }

            template.itemStride = rowTemplate.getRowLayuout().GetMaxBounds().y - rowTemplate.getRowLayuout().GetMinBounds().y;
        }

        // Full once the requested index is the last row's. The divider, built only when locked crew
        // exist, is not in the row total, so then the last row is requested one call later.
        if (index >= (m_lockedCrewsData.Count != 0 ? m_itemsCount : m_itemsCount - 1))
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
        // The visible length is the vertical drop from the scroll top to the marker transform.
        return scrollTopPosition.position.y - m_visibleAreaLengthMarker.position.y;
    }

    /// <summary>
    /// Rewinds all running indices and flags before calling init, which reloads both lists and may
    /// set the divider and locked flags again.
    /// </summary>
    public override void reset()
    {
        m_isFull = false;
        m_nextMustBeLine = false;
        m_lastIndex = 0;
        m_lastIndexLocked = 0;
        m_startSetupLocked = false;
        m_availableCrewsData.Clear();
        m_lockedCrewsData.Clear();
        init();
    }
}
