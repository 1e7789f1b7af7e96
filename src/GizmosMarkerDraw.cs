/*
 * Draws a flat box gizmo of m_size, centred on this object, in the scene view. The default colour
 * is partly transparent green.
 */
using UnityEngine;

public class GizmosMarkerDraw : MonoBehaviour {

    [SerializeField]
    Color m_collor = new Color( 0, 1, 0, 0.3f );

    [SerializeField]
    Vector2 m_size = Vector2.zero;

    void Start() {
	
	}
	
	void Update() {
	
	}

    void OnDrawGizmos() {

        Gizmos.color = m_collor;

        Gizmos.DrawCube( gameObject.transform.position, new Vector3( m_size.x, m_size.y, 0.001f ) );
    }
}
