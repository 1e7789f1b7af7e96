/*
 * Editor helper for a road. Each frame it moves the road object to the midpoint of its ends, fills
 * a child text mesh with gas cost and hostility, and renames the object from its end names. It
 * also draws gizmo lines from each end to the road object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoadDebug : MonoBehaviour {

    private RoadController m_roadController;

    void Awake ()
    {
        m_roadController = GetComponent<RoadController>();
    }

    void updateText()
    {
        var text = GetComponentInChildren<tk2dTextMesh>();
        // Does nothing when no child text mesh is present.
        if (text == null)
        {
            return;
        }
        text.text = ("Gas: " + m_roadController.gasCost.ToString() + "\nHostility: " + m_roadController.hostility);
        string firstPointName = "Unknown";
        string secondPointName = "Unknown";
        // An end that is unassigned or has an empty name shows as "Unknown". For example, a road
        // with no second end is named "Road (Name-Unknown)".
        if (m_roadController.firstPoint != null && m_roadController.firstPoint.locationName.Length > 0)
        {
            firstPointName = m_roadController.firstPoint.locationName;
        }
        if (m_roadController.secondPoint != null && m_roadController.secondPoint.locationName.Length > 0)
        {
            secondPointName = m_roadController.secondPoint.locationName;
        }
        name = "Road (" + firstPointName + "-" + secondPointName + ")";
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 255, 0.5f);
        if (m_roadController.firstPoint != null && m_roadController.secondPoint != null)
        {
            // The two segments meet at the road object's position, which Update keeps at the
            // midpoint.
            Gizmos.DrawLine(m_roadController.firstPoint.transform.position, transform.position);
            Gizmos.DrawLine(m_roadController.secondPoint.transform.position, transform.position);
        }
    }

    void Update()
    {
        // With an end missing, the road stays where it is, but its label still updates.
        if (m_roadController.firstPoint != null && m_roadController.secondPoint != null)
        {
            transform.position = m_roadController.getMiddlePoint();
        }
        updateText();

    }
}
