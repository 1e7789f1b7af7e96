/*
 * Links two map points as a road, with a gas cost and a hostility value. The loaders fill it in,
 * and RoadDebug places the road object at the midpoint between its two ends.
 */
using UnityEngine;

public class RoadController: MonoBehaviour 
{

    [SerializeField]
    private PointController m_firstPoint;
    [SerializeField]
    private PointController m_secondPoint;
    [SerializeField]
    private int m_gasCost;
	[SerializeField]
	private float m_hostility;

    public PointController firstPoint
    {
        get
        {
            return m_firstPoint;
        }

        set
        {
            m_firstPoint = value;
        }
    }

    public PointController secondPoint
    {
        get
        {
            return m_secondPoint;
        }

        set
        {
            m_secondPoint = value;
        }
    }

    public int gasCost
    {
        get
        {
            return m_gasCost;
        }

        set
        {
            m_gasCost = value;
        }
    }

    /// <summary>
    /// Halfway between the two ends in world space. For example, ends at (0,0,0) and (4,2,0) give
    /// (2,1,0). Both ends have to be assigned.
    /// </summary>
    public Vector3 getMiddlePoint()
    {

        return m_firstPoint.transform.position + (m_secondPoint.transform.position - m_firstPoint.transform.position) * 0.5f;
    }

    void OnValidate()
    {
        // Setting both ends to the same point clears the second end, so a road cannot connect a
        // point to itself.
        if (m_firstPoint == m_secondPoint)
        {
            m_secondPoint = null;
        }
    }
	
	public float hostility
	{
		get { return m_hostility;}
		set { m_hostility = value; }
	}
}
