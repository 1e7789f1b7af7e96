/*
 * Instantiates the settings popup prefab as a child of this object and places it at this object's
 * local origin.
 */
using UnityEngine;
using DG.Tweening;

public class SettingsPopupManager : MonoBehaviour {
    [SerializeField] GameObject m_settingsPopupPrefab;

    void showSettingsPopup()
    {
        var settingsGO = Instantiate(m_settingsPopupPrefab, transform) as GameObject;
        settingsGO.transform.localPosition = Vector3.zero;
    }
}
