using UnityEngine;


/// <summary>
/// Holds a map point's id, name and hostility; the id links roads and role components to the point.
/// </summary>
public class PointController :
	MonoBehaviour
{
    [SerializeField]
    private string m_locationName = "Unknown";
    /// <summary>
    /// -1 means unassigned; PointDebug replaces it with a random id.
    /// </summary>
    [SerializeField]
    private int m_id = -1;
	[SerializeField]
	private float m_hostility = 0.0f;

    public string locationName
    {
        get
        {
            return m_locationName;
        }
        set
        {
            m_locationName = value;
        }
    }

    public int id
    {
        get { return m_id; }
        set { m_id = value; }
    }
	
	public float hostility
	{
		get { return m_hostility; }
		set { m_hostility = value; }
	}

    /// <summary>
    /// A tap on the point: a reachable point goes to the location panel; any other opens nothing.
    /// </summary>
    void pointClick()
    {
        if (MapDBHelper.isReachable(m_id))
        {
            FindObjectOfType<LocationPanelModel>().pointController = this;
            EventManager.Instance.Raise(new NextLocationClicked());
        }
    }
}
