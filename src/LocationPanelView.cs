using UnityEngine;

/// <summary>
/// The map's location panel: shows the tapped point's name and the gas cost of the road to it; Go
/// sets off along that road.
/// </summary>
public class LocationPanelView : MonoBehaviour
{
    [SerializeField]
    private LocationPanelModel m_locationPanelModel;

    [SerializeField]
    private GameObject m_panelObject;

    [SerializeField]
    private tk2dTextMesh m_locationNameText;

    [SerializeField]
    private tk2dTextMesh m_gasCostText;

    private MapRoad findRoad()
    {
        return MapDBHelper.findRoad(UserDBHelper.getPlayerData().LocationId, m_locationPanelModel.pointController.id);
    }

    void onNextLocationClicked(NextLocationClicked e)
    {
        m_locationNameText.text = m_locationPanelModel.pointController.locationName;
        m_gasCostText.text = findRoad().GasCost.ToString();
        m_panelObject.SetActive(true);
    }

    /// <summary>
    /// Refused, with nothing spent, while the player's gas is below the road's cost.
    /// </summary>
    void go()
    {
        if (UserDBHelper.getPlayerData().Gas >= findRoad().GasCost)
        {
            EventManager.Instance.Raise(new NextLocationConfirm());
            MapDBHelper.setDestination(m_locationPanelModel.pointController.id);
        }
    }

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<NextLocationClicked>(onNextLocationClicked);
        EventManager.Instance.AddListener<NextLocationClicked>(onNextLocationClicked);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<NextLocationClicked>(onNextLocationClicked);
    }
}
