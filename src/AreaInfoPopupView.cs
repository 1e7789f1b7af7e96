/*
 * Fills an area info popup with the area's name, its capital city's description, and the cargo
 * reward amount with a small icon for the reward's resource type. It redraws whenever its
 * AreaIconModel raises areaIdChangedEvent and draws nothing while the id is -1. The icon holder is
 * loaded from Resources in Awake, ahead of the OnEnable subscription. closePopup destroys the
 * whole popup object.
 */
using UnityEngine;

public class AreaInfoPopupView : MonoBehaviour
{
    [SerializeField]
    private tk2dTextMesh m_cargoRewardAmount;

    [SerializeField]
    private tk2dSprite m_cargoRewradTypeSprite;

    [SerializeField]
    private tk2dTextMesh m_areaName;

    [SerializeField]
    private AreaIconModel m_areaIconModel;

    [SerializeField]
    private tk2dTextMesh m_capitalCityDescription;

    [SerializeField]
    private GameObject m_popupObject;

    private ResourceTypeIconsHolder m_resourceTypeIconsHolder;

    private void Awake()
    {
        m_resourceTypeIconsHolder = Resources.Load("ResourceTypeIconsHolder") as ResourceTypeIconsHolder;
    }

    void updateView()
    {
        if (m_areaIconModel.areaId != -1)
        {
            Area area = MapDBHelper.getArea(m_areaIconModel.areaId);
            m_areaName.text = area.Name;

            CapitalCity city = MapDBHelper.findCity(area.CapitalCityId);

            m_capitalCityDescription.text = city.Description;

            m_cargoRewardAmount.text = area.ResourceQty.ToString();

            // The area stores its resource type as a number, which is cast to ResourceType to pick
            // the sprite name.
            string spriteName = m_resourceTypeIconsHolder.GetSmallIcon((ResourceType)area.ResourceType);
            m_cargoRewradTypeSprite.SetSprite(spriteName);
        }
    }

    void onAreaIdChanged(int areaId)
    {
        updateView();
    }

    void OnEnable()
    {
        m_areaIconModel.areaIdChangedEvent -= onAreaIdChanged;
        m_areaIconModel.areaIdChangedEvent += onAreaIdChanged;
    }

    void OnDisable()
    {
        m_areaIconModel.areaIdChangedEvent -= onAreaIdChanged;
    }

    void closePopup()
    {
        Destroy(m_popupObject);
    }
}
