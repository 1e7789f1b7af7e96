/*
 * Keeps one map area icon in step with the player's state. While the player's XP level is below
 * the area's minimal level, the icon shows a lock and turns gray; the convoy marker shows only on
 * the area the player is in, and the area name is set each time. updateView reads the player and
 * the area fresh from the databases, once at Start and again on every XP or convoy position event.
 * Awake runs before these and attaches a PointController filled from the map point of the area's
 * capital city, then hands it to the LocationPanelModel on the same object.
 */
using UnityEngine;

public class AreaIconView : MonoBehaviour {

	[SerializeField]
	private AreaIconModel m_areaIconModel;

	[SerializeField]
	private GameObject m_lockedIconObject;

	[SerializeField]
	private GrayScaleObjects m_grayScaleObjects;

	[SerializeField]
	private GameObject m_convoyIconObject;

    [SerializeField]
    private tk2dTextMesh m_areaNameText;

    [SerializeField]
    private CapitalCityVisualization m_capitalCityVisualization;
	void updateView () {
		User player = UserDBHelper.getPlayerData();
		Area area = MapDBHelper.getArea (m_areaIconModel.areaId);
		int cityId = area.CapitalCityId;

		// Only the lock object is null-checked; the gray-scale, convoy and name references are
		// used directly.
		if (m_lockedIconObject != null) {
			m_lockedIconObject.gameObject.SetActive (player.XPLevel < area.MinimalLevel);
		}

		if(player.XPLevel < area.MinimalLevel) {
			m_grayScaleObjects.setupGrayScale ();
		}
		else {
			m_grayScaleObjects.resetGaryScale ();
		}
		m_convoyIconObject.gameObject.SetActive (player.AreaId == area.Id);

        m_areaNameText.text = area.Name;
    }

	private void Start() {
		updateView ();
	}

	void OnEnable() {
		// Removing before adding keeps the handler from being registered twice across repeated
		// enables.
		EventManager.Instance.RemoveListener<XPChangeEvent> (onXPChanged);
		EventManager.Instance.AddListener<XPChangeEvent> (onXPChanged);

		EventManager.Instance.RemoveListener<ConvoyPositionChanged> (onConvoyPositionChanged);
		EventManager.Instance.AddListener<ConvoyPositionChanged> (onConvoyPositionChanged);
	}

	void OnDisable() {
		EventManager.Instance.RemoveListener<XPChangeEvent> (onXPChanged);
		EventManager.Instance.RemoveListener<ConvoyPositionChanged> (onConvoyPositionChanged);
	}

	void onXPChanged(XPChangeEvent e) {
		updateView ();
	}

	void onConvoyPositionChanged(ConvoyPositionChanged e) {
		updateView ();
	}

    private void Awake()
    {
		Area area = MapDBHelper.getArea(m_areaIconModel.areaId);

		MapPoint point = MapDBHelper.findLocation(area.CapitalCityId);

        // The capital city's map point supplies the id, name and hostility copied into the new
        // component, and a LocationPanelModel must sit on this object because the GetComponent
        // result is used without a check.
        PointController mapPoint = this.gameObject.AddComponent<PointController>();
		mapPoint.id = point.Id;
        mapPoint.locationName = point.LocationName;
		mapPoint.hostility = point.Hostility;
        this.GetComponent<LocationPanelModel>().pointController = mapPoint;
    }
}
