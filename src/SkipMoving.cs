/*
 * Moves the player's convoy straight to its destination if it is travelling, saves it, then raises
 * position-changed and location-reached events.
 */
using UnityEngine;

public class SkipMoving : MonoBehaviour {
	void click () {
        User convoyPosition = UserDBHelper.getPlayerData();
        // -1 means no destination, so a stationary convoy is left unchanged.
        if (convoyPosition.DestinationId != -1)
        {
            convoyPosition.LocationId = convoyPosition.DestinationId;
            convoyPosition.DestinationId = -1;
            MapDBHelper.positionDeltaTime = 0.0f;
            // LocationId is updated first, so the new location is the one recorded as visited.
            convoyPosition.VisitedLocations = MapDBHelper.updateVisitedPoints(convoyPosition.VisitedLocations, convoyPosition.LocationId);
            UserDBHelper.updatePlayer(convoyPosition);
            EventManager.Instance.Raise(new ConvoyPositionChanged(convoyPosition.LocationId, convoyPosition.DestinationId));
			EventManager.Instance.Raise(new ConvoyLocationReachedEvent(convoyPosition.LocationId));
        }

	}
}
