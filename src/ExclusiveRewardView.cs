/*
 * Shows the reward vehicles of the selected capital city as a laid-out list. On each
 * CapitalCitySelectedEvent, the panel is shown only for a real selection and the old slots are
 * removed and destroyed. For a real selection, the city's comma-separated vehicle ids are parsed,
 * and each id gets a slot holding a sprite built by GarageItemSpriteSettings. The list bounds are
 * then set to cover every renderer under this object, and the layout is recentered. The panel
 * starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExclusiveRewardView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_panelObject;

    [SerializeField]
    private tk2dUILayoutContainerSizer m_rewardList;

    [SerializeField]
    private GameObject m_rewardSlotPrefab;

    private GarageItemSpriteSettings m_garageItemSpriteSettings;

    /// <summary>
    /// The box starts at zero size at the object's position, so it always contains that point, then
    /// grows to cover every renderer beneath it.
    /// </summary>
    private Bounds GetMaxBounds(GameObject g)
    {
        var b = new Bounds(g.transform.position, Vector3.zero);
        foreach (Renderer r in g.GetComponentsInChildren<Renderer>())
        {
            b.Encapsulate(r.bounds);
        }
        return b;
    }

    void clearRewardList()
    {
        // Items are copied first so that removing layouts does not change the collection being
        // looped over.
        tk2dUILayoutItem[] tempItems = new tk2dUILayoutItem[m_rewardList.layoutItems.Count];
        m_rewardList.layoutItems.CopyTo(tempItems);

        foreach (tk2dUILayoutItem i in tempItems)
        {
            m_rewardList.RemoveLayout(i.layout);
            GameObject.Destroy(i.gameObj);
        }
    }

    void fillRewardList(int[] basicVehicleIds)
    {
        foreach(int id in basicVehicleIds)
        {
            GameObject spot = GameObject.Instantiate(m_rewardSlotPrefab) as GameObject;

            GameObject spriteGameObj = m_garageItemSpriteSettings.createBasicVehicleRepresentation(id);
            spriteGameObj.transform.parent = spot.GetComponent<AreaRewardSlotView>().centerPoint.transform;
            // The sprite is centered on the slot's center point with the same -0.2 z offset the
            // slot itself gets.
            spriteGameObj.transform.localPosition = new Vector3(0f, 0f, -0.2f);

            tk2dUILayout l = spot.GetComponent<tk2dUILayout>();
            m_rewardList.AddLayout(l, tk2dUILayoutItem.FixedSizeLayoutItem());
            spot.transform.localPosition = new Vector3(0f, 0f, -0.2f);
        }

        Bounds LBounds = GetMaxBounds(this.gameObject);
        m_rewardList.SetBounds(LBounds.min, LBounds.max);

        m_rewardList.GetComponent<tk2dUICenterLayout>().setupCoordCenter();
    }

    void onCapitalCitySelected(CapitalCitySelectedEvent e)
    {
        m_panelObject.SetActive(e.locationId != -1);

        clearRewardList();
        if (e.locationId != -1)
        {
            // The city is looked up by the event's location id, not by an area.
            CapitalCity city = MapDBHelper.findCity(e.locationId);
            // For example, "3,7,12" becomes {3, 7, 12}; any part that is not an integer makes
            // int.Parse throw.
            int[] ids = System.Array.ConvertAll(city.RewardVehicles.Split(','), int.Parse);
            fillRewardList(ids);
        }
    }

    void Start()
    {
        m_panelObject.SetActive(false);
    }

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onCapitalCitySelected);
        EventManager.Instance.AddListener<CapitalCitySelectedEvent>(onCapitalCitySelected);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onCapitalCitySelected);
    }

    void Awake()
    {
        m_garageItemSpriteSettings = Resources.Load<GarageItemSpriteSettings>("GarageItemSpriteSettings");
    }
}
