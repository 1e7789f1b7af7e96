/*
 * Handles entering an area from the area map. enterArea logs an analytics event and ignores areas
 * above the player's XP level. It enters at once when the player has no location; otherwise it
 * remembers the area id and shows a confirm popup, and a later ConfirmNewRouteEvent enters the
 * remembered area. Entering moves the player to the area's start point, marks it visited, replaces
 * all cargo with the area's starting resource, logs the gain and loads the Map scene. Abandoning a
 * route also goes through its own confirm popup before the player's location is reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaMapController : MonoBehaviour
{

    [SerializeField]
    private AreaMapPopupManager m_areaMapPopupManager;

    /// <summary>
    /// Holds the area id between showing the confirm popup and the ConfirmNewRouteEvent that uses
    /// it.
    /// </summary>
    private int m_areaId;

    void enterAreaInternal(int areaId)
    {
		Area area = MapDBHelper.getArea (areaId);


		User player = UserDBHelper.getPlayerData ();

		// The player starts at the area's start point with no destination and position 0, and is
		// saved before the scene changes.
		player.LocationId = area.StartPointId;
		player.AreaId = area.Id;
		player.DestinationId = -1;
		player.Position = 0;

		player.VisitedLocations = MapDBHelper.updateVisitedPoints (player.VisitedLocations, area.StartPointId);
		UserDBHelper.updatePlayer (player);

        CapitalCity city = MapDBHelper.findCity(area.CapitalCityId);

        // Clearing first keeps earlier cargo from carrying over, so the player starts the area
        // with only that area's resource quantity.
        UserDBHelper.clearResources();
        UserDBHelper.addResourceValue((ResourceType)area.ResourceType, area.ResourceQty);

        GameAnalyticsController.cargoResourceGained((ResourceType)area.ResourceType, GameAnalyticsController.ResourceGainReason.MISSION_INIT, area.ResourceQty);

        SceneManager.LoadScene("Map");
    }

    void enterArea(int areaId)
    {
        User player = UserDBHelper.getPlayerData();

        Area area = MapDBHelper.getArea(areaId);

        // These integers are cast to the Analytics general, part and event types for the log call
        // below.
        int generalType = 8;
        int partType = 10;
        int eventType = 1;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("mission", areaId.ToString());

        GameAnalyticsController.logEvent((Analytics.GeneralType)generalType, (Analytics.PartType)partType, (Analytics.EventType)eventType, parameters);

		if (area.MinimalLevel <= player.XPLevel)
        {
			// A location id of -1 is treated as having no current position, so the area is entered
			// without asking.
			if (player.LocationId == -1) {
				enterAreaInternal(area.Id);
			} else {
                m_areaMapPopupManager.showConfirmPopup();
				// The id is stored here and used only when ConfirmPopupController's startNewRoute
				// raises ConfirmNewRouteEvent.
				m_areaId = area.Id;
			}
        }
    }

    void onConfirmNewRoute(ConfirmNewRouteEvent e)
    {
		enterAreaInternal(m_areaId);
    }

	void onEnterArea(EnterAreaEvent e) {
		enterArea (e.areaId);
	}

	void onAbandonRouteConfirm(AbandonConfirmRouteEvent e) {
		UserDBHelper.resetLocation ();
	}

	public void abandonRoute() {
		m_areaMapPopupManager.showAbandonConfirmPopup ();
	}

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<ConfirmNewRouteEvent>(onConfirmNewRoute);
        EventManager.Instance.AddListener<ConfirmNewRouteEvent>(onConfirmNewRoute);

        EventManager.Instance.RemoveListener<EnterAreaEvent>(onEnterArea);
        EventManager.Instance.AddListener<EnterAreaEvent>(onEnterArea);

		EventManager.Instance.RemoveListener<AbandonConfirmRouteEvent>(onAbandonRouteConfirm);
		EventManager.Instance.AddListener<AbandonConfirmRouteEvent>(onAbandonRouteConfirm);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<ConfirmNewRouteEvent>(onConfirmNewRoute);
        EventManager.Instance.RemoveListener<EnterAreaEvent>(onEnterArea);
		EventManager.Instance.RemoveListener<AbandonConfirmRouteEvent>(onAbandonRouteConfirm);
	}
}
