/*
 * A popup that raises an abandon-confirmed event and then destroys its popup object.
 */
using UnityEngine;

public class AbandonConfirmRouteEvent : GameEvent
{
	public AbandonConfirmRouteEvent() : base() {}
}

public class AbandonConfirmPopupController : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_popupObject;
	
	void abandonRoute()
	{
		EventManager.Instance.Raise(new AbandonConfirmRouteEvent());
		close();
	}
	
	void close()
	{
		Destroy(m_popupObject);
	}
}
