/*
 * Rebuilds a scene from the MapPoints data serialized on this component, as the reverse of the
 * editor parser. createMap first asks the sibling MapCreator to destroy the existing points and
 * roads. It then instantiates one point object per record and passes the resulting PointController
 * list to every later step. Roads, cities, markets, gas stations and blockades find their point by
 * matching ids in that list. Because of this, points have to be created before anything else.
 */
using System.Collections.Generic;
using UnityEngine;



[RequireComponent(typeof(MapCreator))]
[ExecuteInEditMode]
public class EditorMapLoader : MonoBehaviour {

    [SerializeField]
    private GameObject m_mapPointPrefab;
    [SerializeField]
    private GameObject m_roadPrefab;
    [SerializeField]
    private GameObject m_pointLayout;

    /// <summary>
    /// The map data this loader rebuilds on Start. It is edited in the inspector.
    /// </summary>
    [SerializeField]
    private MapParser.MapPoints m_mapPoints = null;

    public List<PointController> createPoints(List<MapParser.Point> points)
    {
        var pointObjects = new List<PointController>();
        foreach (var point in points)
        {
            GameObject pointObject = null;
            if (Application.isPlaying)
            {
                // Each point is a fresh copy of the point prefab, parented under the shared layout
                // object.
                pointObject = Instantiate(m_mapPointPrefab) as GameObject;
            }
            else
            {

            }
            pointObject.transform.parent = m_pointLayout.transform;
            // Uses world position here, while the runtime creator sets local position.
            pointObject.transform.position = point.position;
            var pointController = pointObject.GetComponent<PointController>();
            pointController.id = point.id;
            pointController.locationName = point.locationName;
            pointController.hostility = point.hostility;
            pointObjects.Add(pointController);
        }
        return pointObjects;
    }

    public void createCities(List<PointController> pointObjects, List<MapParser.City> cities)
    {
        foreach (var city in cities)
        {
            // List.Find returns the first point with a matching id, so when ids are duplicated, a
            // city attaches to the earliest created point.
            var pointController = pointObjects.Find(item=>item.id == city.locationId);
            var cityController = pointController.gameObject.AddComponent<CapitalCityParams>();
            cityController.description = city.description;
            cityController.rewardCoins = city.rewardCoins;
            cityController.rewardVehicles = city.rewardVehicles; 
        }
    }

    /// <summary>
    /// A road is created even when an end is missing, leaving that end null.
    /// </summary>
    public void createRoads(List<PointController> pointObjects, List<MapParser.Road> roads)
    {
        foreach (var road in roads)
        {
            var firstPoint = pointObjects.Find(item=>item.id == road.firstCityId);
            var secondPoint = pointObjects.Find(item=>item.id == road.secondCityId);

            // Roads are parented under the same layout object as the points.
            GameObject w = (GameObject)Instantiate(m_roadPrefab);
            w.transform.parent = m_pointLayout.transform;
            var roadController = w.GetComponent<RoadController>();
            roadController.firstPoint = firstPoint;
            roadController.secondPoint = secondPoint;
            roadController.gasCost = road.gasCost;
            roadController.hostility = road.hostility;
        }
    }

    public void createBlackMarkets(List<PointController> pointObjects, List<MapParser.BlackMarket> blackMarkets)
    {
        foreach (var blackMarket in blackMarkets)
        {
            var pointController = pointObjects.Find(item => item.id == blackMarket.locationId);
            var blackMarketController = pointController.gameObject.AddComponent<BlackMarketParams>();
            blackMarketController.requirements = blackMarket.requirements;
            blackMarketController.resourceForSale = blackMarket.resourceForSale;
        }
    }

    public void createGasStations(List<PointController> pointObjects, List<MapParser.GasStation> gasStations)
    {
        foreach (var gasStation in gasStations)
        {
            var pointController = pointObjects.Find(item => item.id == gasStation.locationId);
            // The gas station component carries no data; adding it is the whole step.
            pointController.gameObject.AddComponent<GasStationParams>();
        }
    }

    public void createBlockades(List<PointController> pointObjects, List<Blockade> blockades)
    {
        foreach (var blockade in blockades)
        {
            var pointController = pointObjects.Find(item => item.id == blockade.locationId);
            var blockadeParams = pointController.gameObject.AddComponent<BlockadeParams>();
            // The loaded blockade value is stored directly on the new component.
            blockadeParams.blockade = blockade;
        }
    }


    public void createMap(MapParser.MapPoints mapPoints)
    {
        var mapCreator = GetComponent<MapCreator>();
        // Rebuilds only when both destroy calls report true. Because of short-circuit evaluation,
        // destroyRoads is not called when destroyPoints returns false.
        if (mapCreator.destroyPoints() && mapCreator.destroyRoads())
        {
            // Every later step takes this list and looks up its point by id in it.
            var pointObjects = createPoints(mapPoints.points);
            createRoads(pointObjects, mapPoints.roads);
            createCities(pointObjects, mapPoints.cities);
            createBlackMarkets(pointObjects, mapPoints.blackMarkets);
            createGasStations(pointObjects, mapPoints.gasStations);
            createBlockades(pointObjects, mapPoints.blockades);
        }
    }

    void Start()
    {
        // Loads from the serialized map data when the component starts.
        createMap(m_mapPoints);
    }
}
