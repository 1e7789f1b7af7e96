/*
 * Builds the play-mode map from database records. createLocations asks the sibling MapCreator to
 * clear existing points and roads, instantiates one point per record, then attaches city, black
 * market, gas station and blockade components by matching location ids. Finally it refreshes each
 * point's visual. Roads are not built there: the caller passes the returned point list to
 * createRoads afterwards. Records whose location id matches no created point are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(MapCreator))]
public class RuntimeLocationCreator : MonoBehaviour {

    [SerializeField]
    private GameObject m_mapPointPrefab;
    [SerializeField]
    private GameObject m_roadPrefab;
    [SerializeField]
    private GameObject m_pointLayout;

    public List<PointController> createPoints(List<MapPoint> points)
    {
        var pointObjects = new List<PointController>();
        foreach (var point in points)
        {
            GameObject pointObject = null;
            if(Application.isPlaying)
            {
                pointObject = Instantiate(m_mapPointPrefab) as GameObject;
            }
            else
            {

            }
            // A null record gets no position, id or name, and is not added to the returned list.
            if(point == null)
                continue;

            pointObject.transform.parent = m_pointLayout.transform;
            // Records hold only X and Y, so each point sits at z 0 relative to the layout.
            pointObject.transform.localPosition = new Vector3(point.X, point.Y);
            var pointController = pointObject.GetComponent<PointController>();
            pointController.id = point.Id;
            pointController.locationName = point.LocationName;
            pointController.hostility = point.Hostility;
            pointObjects.Add(pointController);
        }
        return pointObjects;
    }

    public void createCities(List<PointController> pointObjects, List<CapitalCity> cities)
    {
		// Cities with requirement type 0 get a generated requirement before any city component is
		// added.
		foreach (var city in cities)
		{
			if(city.RequirementType == 0)
			{
				MapDBHelper.generateRequirement(city.LocationId);
			}
		}

        foreach (var city in cities)
        {
            var pointController = pointObjects.Find(item => item.id == city.LocationId);
            if (pointController != null)
            {
                var cityController = pointController.gameObject.AddComponent<CapitalCityParams>();
                cityController.description = city.Description;
                cityController.rewardCoins = city.RewardCoins;
                cityController.rewardVehicles = city.RewardVehicles; 
            }
        }
    }

    public void createBlackMarkets(List<PointController> pointObjects, List<BlackMarket> blackMarkets)
    {
        foreach (var blackMarket in blackMarkets)
        {
            var pointController = pointObjects.Find(item => item.id == blackMarket.LocationId);
            if (pointController != null)
            {
                var blackMarketController = pointController.gameObject.AddComponent<BlackMarketParams>();
                // Requirements is a comma-separated list of resource type numbers. For example,
                // "2,5" becomes the ResourceType values 2 and 5. Any entry that is not an integer
                // makes int.Parse throw a FormatException.
                var strArray = blackMarket.Requirements.Split(new char[]{ ',' });
                var resources = Array.ConvertAll(strArray, x => (ResourceType)int.Parse(x));
                blackMarketController.requirements = new List<ResourceType>(resources);
                blackMarketController.resourceForSale = blackMarket.ResourceForSale;
            }
        }
    }

    public void createGasStation(List<PointController> pointObjects, List<GasStation> gasStations)
    {
        foreach (var gasStation in gasStations)
        {
            var pointController = pointObjects.Find(item => item.id == gasStation.LocationId);
            if (pointController != null)
            {
                pointController.gameObject.AddComponent<GasStationParams>();
            }
        }
    }

    public void createRoads(List<PointController> pointObjects, List<MapRoad> roads)
    {
        foreach (var road in roads)
        {
            var firstPoint = pointObjects.Find(item => item.id == road.FirstLocationId);
            var secondPoint = pointObjects.Find(item => item.id == road.SecondLocationId);
            // A road is built only when both of its ends match a created point.
            if (firstPoint != null && secondPoint != null)
            {
                GameObject w = (GameObject)Instantiate(m_roadPrefab);
                w.transform.parent = m_pointLayout.transform;
                var roadController = w.GetComponent<RoadController>();
                roadController.firstPoint = firstPoint;
                roadController.secondPoint = secondPoint;
                roadController.gasCost = road.GasCost;
                roadController.hostility = road.Hostility;
            }
        }
    }

    public void createBlockades(List<PointController> pointObjects, List<Blockade> blockades)
    {
        foreach (var blockade in blockades)
        {
            var pointController = pointObjects.Find(item => item.id == blockade.LocationId);
            if (pointController != null)
            {
                var blockadeParams = pointController.gameObject.AddComponent<BlockadeParams>();
                blockadeParams.blockade = blockade;
            }
        }
    }

    public List<PointController> createLocations(List<MapPoint>points)
    {
        var mapCreator = GetComponent<MapCreator>();
        // Builds only when both destroy calls return true. Otherwise the caller gets an empty
        // list, and no roads are built from it.
        if (mapCreator.destroyPoints() && mapCreator.destroyRoads())
        {
            var pointObjects = createPoints(points);
            createCities(pointObjects, MapDBHelper.getCapitalCities());
            createBlackMarkets(pointObjects, MapDBHelper.getBlackMarkets());
            createGasStation(pointObjects, MapDBHelper.getGasStations());
            createBlockades(pointObjects, MapDBHelper.getBlockades());

            foreach (var point in pointObjects)
            {
                // Runs after every component is attached, so the visual can reflect the city,
                // market, gas station and blockade parts.
                point.GetComponent<LocationVisualizer>().updateVisual();
            }

            return pointObjects;
        }
        return new List<PointController>();
    }
}
