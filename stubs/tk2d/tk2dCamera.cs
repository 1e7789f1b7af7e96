// Stand-in for 2D Toolkit (tk2d): tk2dCamera and tk2dCameraAnchor.
using UnityEngine;

/// <summary>
/// tk2d's camera, on a GameObject with a Camera. ScreenExtents is the visible area around the camera
/// in world units: 2 * orthographicSize high and aspect times that wide.
/// </summary>
[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    public Camera ScreenCamera
    {
        get { return GetComponent<Camera>(); }
    }

    public Rect ScreenExtents
    {
        get
        {
            Camera cam = ScreenCamera;
            float height = cam.orthographicSize * 2f;
            float width = height * cam.aspect;
            return new Rect(-width / 2f, -height / 2f, width, height);
        }
    }
}

/// <summary>Keeps the camera it anchors to; no positioning is done.</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera { get; set; }
}
