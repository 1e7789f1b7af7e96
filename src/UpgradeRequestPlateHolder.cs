/*
 * Collects requirement plates into a sized container, centres them and shows the upgrade cost. It
 * remembers every plate it adds, so clear can detach and destroy them before the plates are
 * rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;


public class UpgradeRequestPlateHolder : MonoBehaviour
{
    [SerializeField]
    private tk2dUILayoutContainerSizer m_plateLayout;
    [SerializeField]
    private tk2dUICenterLayout m_centerLayout;
    [SerializeField]
    private tk2dTextMesh m_costText;

    private List<tk2dUILayout> m_childs = new List<tk2dUILayout>();

    public void addRequestPlate(tk2dUILayout element)
    {
        m_plateLayout.AddLayout(element, tk2dUILayoutItem.FixedSizeLayoutItem());
		// Each plate starts at the container's position until the refresh in setupToCenter places
		// it.
		element.transform.position = m_plateLayout.transform.position;
        m_childs.Add(element);
    }

    public void setupToCenter()
    {
        // Bounds are measured across this object and all its children, so plates must be added
        // before centring.
        Bounds bounds = GizmoUtils.GetMaxBounds(gameObject);
        m_plateLayout.SetBounds(bounds.min, bounds.max);
        m_plateLayout.Refresh();
        m_centerLayout.setupCoordCenter();
    }

    public void setCost(int cost)
    {
        m_costText.text = cost.ToString();
    }

    public void setCostTextColor(Color color)
    {
        m_costText.color = color;
        m_costText.ForceBuild();
    }
    
    public GameObject getPlate()
    {
        return m_plateLayout.gameObject;
    }

    public void clear()
    {
        foreach(tk2dUILayout instance in m_childs)
        {
            // The container's own object is skipped, so clearing never destroys the container
            // itself.
            if(instance.gameObject != m_plateLayout.gameObject)
            {
                m_plateLayout.RemoveLayout(instance);
                Destroy(instance.gameObject);
            }
        }
        m_childs.Clear();
    }
}
