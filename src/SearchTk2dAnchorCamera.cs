/*
 * Points this tk2d camera anchor at the screen camera of the first tk2dCamera found, also in edit
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(tk2dCameraAnchor))]
public class SearchTk2dAnchorCamera : MonoBehaviour {

	void Awake () {
        GetComponent<tk2dCameraAnchor>().AnchorCamera = FindObjectOfType<tk2dCamera>().ScreenCamera;
    }
}
