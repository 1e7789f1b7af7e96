/*
 * Sets up a tk2d up/down button from whether this button's target scene is the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent( typeof( LoadScene ) )]
[RequireComponent( typeof( tk2dUIUpDownButton ) )]
public class NavigationButtonView : MonoBehaviour {
	
	[SerializeField]
	GameObject m_upStateObject;

	[SerializeField]
	GameObject m_downStateObject;

	LoadScene m_loadScene;

	tk2dUIUpDownButton m_upDownButton;

	void Awake(){
		m_loadScene = GetComponent<LoadScene>();
		m_upDownButton = GetComponent<tk2dUIUpDownButton>();
		// The button stays disabled until Start has assigned its state objects.
		m_upDownButton.enabled = false;
	}

	void Start() {

		// On the active scene's button the states keep their assigned roles. On every other button
		// they are swapped, so the down-state object shows while the button is up.
		if( LoadScene.getSceneName(m_loadScene.scene) == SceneManager.GetActiveScene().name ){
			m_upDownButton.upStateGO = m_upStateObject;
			m_upDownButton.downStateGO = m_downStateObject;
		}else {
			m_upDownButton.upStateGO = m_downStateObject;
			m_upDownButton.downStateGO = m_upStateObject;
		}
		m_upDownButton.enabled = true;
	}
	
}
