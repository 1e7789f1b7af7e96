/*
 * Destroys the assigned popup object when closePopup runs.
 */
using UnityEngine;

public class CommonPopupController : MonoBehaviour {
	
	[SerializeField]
	GameObject m_popupObject;

	void closePopup(){
		Destroy( m_popupObject );
	}

}
