/*
 * Finds the area map controller on wake, throwing if it is missing, and on press abandons its
 * route and hides this button.
 */
using UnityEngine;

public class AbandonButtonController : MonoBehaviour 
{
	private AreaMapController m_areaMapController;
	
	void Awake()
	{
		m_areaMapController = FindObjectOfType<AreaMapController>();
		if (m_areaMapController == null)
		{
			throw new UnityException("Can't find AreaMapController");
		}
	}
	
	public void abandonRoute()
	{
		m_areaMapController.abandonRoute();
		
		gameObject.SetActive(false);
	}
}
