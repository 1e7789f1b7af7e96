/*
 * Exposes a 2D collider and a translucent red color (alpha 0.2) to be set in the Unity inspector.
 */
using UnityEngine;

public class UIFreeScrollableAreaEditor : MonoBehaviour {
    [SerializeField]
    private Collider2D m_collider;

    [SerializeField]
    private Color m_collor = new Color(1, 0, 0, 0.2f);

    private void Start () {
		
	}
	
	private void Update () {
		
	}

    private void OnDrawGizmos()
    {
    }
}
