/*
 * Creates either the new-route confirm popup or the abandon-route confirm popup as a child of this
 * object, centered at its local origin. Each call makes a new instance, so two calls leave two
 * popups.
 */
using UnityEngine;

public class AreaMapPopupManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_confirmPopupPrefab;

	[SerializeField]
	private GameObject m_abandonConfirmPopupPrefab;

    public void showConfirmPopup()
    {
        GameObject popup = GameObject.Instantiate(m_confirmPopupPrefab, this.transform) as GameObject;
        popup.transform.localPosition = Vector3.zero;
    }

	public void showAbandonConfirmPopup()
	{
		GameObject popup = GameObject.Instantiate(m_abandonConfirmPopupPrefab, this.transform) as GameObject;
		popup.transform.localPosition = Vector3.zero;
	}
}
