/*
 * Confirm popup buttons: startNewRoute raises ConfirmNewRouteEvent, which AreaMapController
 * answers by entering its stored area, and close destroys the popup.
 */
using UnityEngine;

public class ConfirmNewRouteEvent : GameEvent
{
}

public class ConfirmPopupController : MonoBehaviour
{
    [SerializeField]
    private GameObject m_popupObject;

    void startNewRoute()
    {
        EventManager.Instance.Raise(new ConfirmNewRouteEvent());
    }

    void close()
    {
        Destroy(m_popupObject);
    }
}
