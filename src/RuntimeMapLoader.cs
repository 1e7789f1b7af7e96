/*
 * Loads the runtime map on Start. It builds locations and then roads from the database, and raises
 * MapLoadedEvent once both are in place.
 */
using UnityEngine;

public class MapLoadedEvent : GameEvent
{
	
}

[RequireComponent(typeof(MapCreator))]
public class RuntimeMapLoader : MonoBehaviour {

    [SerializeField]
    private RuntimeLocationCreator m_runtimeLocationCreator;

    void Start () {
        // Roads are created after the locations because they look up their ends in the returned
        // point list.
        var pointObjects = m_runtimeLocationCreator.createLocations(MapDBHelper.getMapPoints());
        m_runtimeLocationCreator.createRoads(pointObjects, MapDBHelper.getMapRoads());
		EventManager.Instance.Raise(new MapLoadedEvent());
    }
}
