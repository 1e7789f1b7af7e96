/*
 * Stores an icon's area id and calls the areaIdChangedEvent delegate each time the id is set.
 */
using UnityEngine;

public class AreaIconModel : MonoBehaviour
{
	[SerializeField]
	private int m_areaId = -1;	
	public int areaId
	{
		set
		{
			m_areaId = value;
			
			areaIdChangedEvent(m_areaId);
		}
		get
		{
			return m_areaId;
		}
	}

	public delegate void AreaIdChangedEvent(int id);
	public AreaIdChangedEvent areaIdChangedEvent;
}
