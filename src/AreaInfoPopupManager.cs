/*
 * Opens an area info popup under this object when a capital city is selected. It does so only for
 * a real selection, where the location id is not -1, and only if the player's XP level reaches the
 * area's minimal level. The new popup's AreaIconModel receives the selected area id.
 */
using UnityEngine;

public class AreaInfoPopupManager : MonoBehaviour
{
    [SerializeField]
    private GameObject areaInfoPopupPrefab;

    void onAreaSelected(CapitalCitySelectedEvent e)
    {
   		
   		// A location id of -1 comes from a tap on the empty map background, so no popup opens.
   		if(e.locationId != -1) {
			Area area = MapDBHelper.getArea(e.areaId);

			User player = MapDBHelper.getUser();

			if (player.XPLevel >= area.MinimalLevel) {
				GameObject popup = GameObject.Instantiate (areaInfoPopupPrefab, this.transform) as GameObject;
				popup.transform.localPosition = Vector3.zero;

				AreaIconModel model = popup.GetComponent<AreaIconModel> ();
				model.areaId = e.areaId;
			}
   		}
    }

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onAreaSelected);
        EventManager.Instance.AddListener<CapitalCitySelectedEvent>(onAreaSelected);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<CapitalCitySelectedEvent>(onAreaSelected);
    }
}
