/*
 * On first enable, including in the editor, caches the main camera and sets it to sort transparent
 * objects orthographically.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class RageCamera : MonoBehaviour
{
    [SerializeField]
    Camera _cameraMain;

    bool _started;

    public void OnEnable()
    {
        if (_started) return;

        _cameraMain = Camera.main;
        _cameraMain.transparencySortMode = TransparencySortMode.Orthographic;

        _started = true;
    }
}
