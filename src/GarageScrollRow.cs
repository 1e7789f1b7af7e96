using UnityEngine;

/// <summary>
/// A row of the garage scroll: cells are added one by one into the row's cell anchors, left to
/// right. The anchors are direct children of the row, so a cell's parent.parent is the row.
/// </summary>
public class GarageScrollRow : MonoBehaviour
{
    [SerializeField]
    private tk2dUILayout m_rowLayout;

    [SerializeField]
    private GarageScrollElement m_vehicleCellPrefab;

    [SerializeField]
    private GarageScrollElement m_crewCellPrefab;

    [SerializeField]
    private Transform[] m_cellAnchors;

    private int m_cellsCount;

    public tk2dUILayout getRowLayuout()
    {
        return m_rowLayout;
    }

    public GarageScrollElement addVehicleCell()
    {
        return addCell(m_vehicleCellPrefab);
    }

    public GarageScrollElement addCrewCell()
    {
        return addCell(m_crewCellPrefab);
    }

    /// <summary>
    /// Puts a copy of the prefab at the next free anchor.
    /// </summary>
    private GarageScrollElement addCell(GarageScrollElement prefab)
    {
        GarageScrollElement cell = Instantiate(prefab);
        cell.transform.parent = m_cellAnchors[m_cellsCount];
        cell.transform.localPosition = Vector3.zero;
        m_cellsCount++;
        return cell;
    }
}
