using UnityEngine;

/// <summary>
/// Clears the map in the scene before a loader builds it anew (RuntimeLocationCreator from the
/// database, EditorMapLoader from a parsed map).
/// </summary>
public class MapCreator : MonoBehaviour
{
    /// <summary>
    /// Destroys every map point object; true when none is left.
    /// </summary>
    public bool destroyPoints()
    {
        foreach (var point in FindObjectsOfType<PointController>())
        {
            DestroyImmediate(point.gameObject);
        }
        return FindObjectsOfType<PointController>().Length == 0;
    }

    /// <summary>
    /// Destroys every road object; true when none is left.
    /// </summary>
    public bool destroyRoads()
    {
        foreach (var road in FindObjectsOfType<RoadController>())
        {
            DestroyImmediate(road.gameObject);
        }
        return FindObjectsOfType<RoadController>().Length == 0;
    }
}
