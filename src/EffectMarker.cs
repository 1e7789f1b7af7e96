/*
 * Spawns the effect prefab as a child at this object's local origin when the object starts.
 */
using UnityEngine;

public class EffectMarker : MonoBehaviour {

    [SerializeField]
    GameObject m_effectPrefab;

    void Start() {

        GameObject effectObject = GameObject.Instantiate( m_effectPrefab, gameObject.transform ) as GameObject;
        effectObject.transform.localPosition = Vector3.zero;

    }
	
}
