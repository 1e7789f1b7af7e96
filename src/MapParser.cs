using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's map data: what EditorController reads from the scene and EditorMapLoader builds
/// the scene from.
/// </summary>
public class MapParser
{
    /// <summary>
    /// A map point with its world position.
    /// </summary>
    [System.Serializable]
    public class Point
    {
        public int id;
        public string locationName;
        public Vector3 position;
        public float hostility;
    }

    /// <summary>
    /// A capital city on the point with id locationId.
    /// </summary>
    [System.Serializable]
    public class City
    {
        public int locationId;
        public string description;
        public int rewardCoins;
        public string rewardVehicles;
    }

    /// <summary>
    /// A road between the points with ids firstCityId and secondCityId.
    /// </summary>
    [System.Serializable]
    public class Road
    {
        public int firstCityId;
        public int secondCityId;
        public int gasCost;
        public float hostility;
    }

    /// <summary>
    /// A black market on the point with id locationId.
    /// </summary>
    [System.Serializable]
    public class BlackMarket
    {
        public int locationId;
        public List<ResourceType> requirements;
        public ResourceType resourceForSale;
    }

    /// <summary>
    /// A gas station on the point with id locationId.
    /// </summary>
    [System.Serializable]
    public class GasStation
    {
        public int locationId;
    }

    /// <summary>
    /// A whole map: its points, roads and the roles of its points.
    /// </summary>
    [System.Serializable]
    public class MapPoints
    {
        public List<Point> points;
        public List<City> cities;
        public List<Road> roads;
        public List<BlackMarket> blackMarkets;
        public List<GasStation> gasStations;
        public List<Blockade> blockades;
    }
}
