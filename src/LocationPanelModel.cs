using UnityEngine;

/// <summary>
/// The map point a location panel shows.
/// </summary>
public class LocationPanelModel : MonoBehaviour
{
    [SerializeField]
    private PointController m_pointController;

    public PointController pointController
    {
        get { return m_pointController; }
        set { m_pointController = value; }
    }
}
