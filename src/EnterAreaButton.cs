/*
 * Button handler that raises EnterAreaEvent with the id from its AreaIconModel; AreaMapController
 * handles that event.
 */
using UnityEngine;

public class EnterAreaButton : MonoBehaviour
{
    [SerializeField]
    private AreaIconModel m_areaIconModel;

    void enterArea()
    {
        EventManager.Instance.Raise(new EnterAreaEvent(m_areaIconModel.areaId));
    }
}
