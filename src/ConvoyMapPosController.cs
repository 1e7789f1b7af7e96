using System;
using UnityEngine;

/// <summary>
/// Marks the convoy's object on the map; its transform is where the convoy stands.
/// </summary>
public class ConvoyMapPosController : MonoBehaviour
{
    private static Vector3 pointPosition(int locationId)
    {
        return Array.Find(FindObjectsOfType<PointController>(), p => p.id == locationId).transform.position;
    }

    /// <summary>
    /// Stands on the player's location point, or Position of the road's GasCost along the way to the
    /// destination while one is set.
    /// </summary>
    void updatePosition()
    {
        User user = UserDBHelper.getPlayerData();
        Vector3 position = pointPosition(user.LocationId);
        if (user.DestinationId != -1)
        {
            float share = (float)user.Position / MapDBHelper.findRoad(user.LocationId, user.DestinationId).GasCost;
            position = Vector3.LerpUnclamped(position, pointPosition(user.DestinationId), share);
        }
        transform.position = position;
    }

    /// <summary>
    /// The map's points exist only once it is loaded, so that is the start.
    /// </summary>
    void onMapLoaded(MapLoadedEvent e)
    {
        updatePosition();
    }

    void onConvoyPositionChanged(ConvoyPositionChanged e)
    {
        updatePosition();
    }

    void OnEnable()
    {
        EventManager.Instance.RemoveListener<MapLoadedEvent>(onMapLoaded);
        EventManager.Instance.AddListener<MapLoadedEvent>(onMapLoaded);
        EventManager.Instance.RemoveListener<ConvoyPositionChanged>(onConvoyPositionChanged);
        EventManager.Instance.AddListener<ConvoyPositionChanged>(onConvoyPositionChanged);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<MapLoadedEvent>(onMapLoaded);
        EventManager.Instance.RemoveListener<ConvoyPositionChanged>(onConvoyPositionChanged);
    }
}
