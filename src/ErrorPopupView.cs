/*
 * Displays an error message by writing it into the assigned tk2d text mesh.
 */
using UnityEngine;

public class ErrorPopupView : MonoBehaviour {
	
	[SerializeField]
	tk2dTextMesh m_errorMessageTextMesh = null;

	public void setErrorMessage( string errorMessage ){

		m_errorMessageTextMesh.text = errorMessage;

	}
}
