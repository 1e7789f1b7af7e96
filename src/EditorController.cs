/*
 * Builds a MapParser.MapPoints snapshot from the objects in the open scene. Each parse method
 * finds every active component of one kind with FindObjectsOfType and copies its fields into a new
 * parser record. Locations are tied together only by PointController ids, so cities, markets, gas
 * stations, blockades and road ends all store the id of the point they sit on, not a reference to
 * it. parseMap calls every parse method once and gathers the results. No parse method depends on
 * another, so their order does not matter.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EditorController : MonoBehaviour {

    public List<MapParser.Point> parsePoints()
    {
        var points = new List<MapParser.Point>();
        // FindObjectsOfType skips inactive objects and gives no fixed order, so the list order may
        // differ between runs.
        var pointControllers = GameObject.FindObjectsOfType<PointController>();
        foreach (var controller in pointControllers)
        {
            var point = new MapParser.Point();
            point.id = controller.id;
            point.position = controller.transform.position;
            point.locationName = controller.locationName;
            point.hostility = controller.hostility;
            points.Add(point);
        }
        return points;
    }

    public List<MapParser.City> parseCities()
    {
        var cities = new List<MapParser.City>();
        var cityControllers = GameObject.FindObjectsOfType<CapitalCityParams>();
        foreach (var cityController in cityControllers)
        {
            var city = new MapParser.City();
            // The city component has to share its GameObject with a PointController. The city is
            // keyed by that point's id.
            var pointController = cityController.GetComponent<PointController>();
            city.locationId = pointController.id;
            city.description = cityController.description;
            city.rewardCoins = cityController.rewardCoins;
            city.rewardVehicles = cityController.rewardVehicles;
            cities.Add(city);
        }
        return cities;
    }

    public List<MapParser.Road> parseRoads()
    {
        var roads = new List<MapParser.Road>();
        var roadControllers = GameObject.FindObjectsOfType<RoadController>();
        foreach (var roadController in roadControllers)
        {
            var road = new MapParser.Road();
            road.gasCost = roadController.gasCost;
            // Each road end is a PointController reference. The end's id is read from the
            // GameObject it is attached to.
            var firstPoint = roadController.firstPoint;
            // A road with an unassigned end still goes into the list, but that end's id is never
            // written.
            if(firstPoint != null)
            {
                road.firstCityId = firstPoint.GetComponent<PointController>().id;
            }
            var secondPoint = roadController.secondPoint;
            if(secondPoint != null)
            {
                road.secondCityId = secondPoint.GetComponent<PointController>().id;
            }
            road.hostility = roadController.hostility;
            roads.Add(road);
        }
        return roads;
    }

    public List<MapParser.BlackMarket> parseBlackMarkets()
    {
        var markets = new List<MapParser.BlackMarket>();
        var marketControllers = GameObject.FindObjectsOfType<BlackMarketParams>();
        foreach (var marketController in marketControllers)
        {
            var market = new MapParser.BlackMarket();
            var pointController = marketController.GetComponent<PointController>();
            market.locationId = pointController.id;
            // Assigns the same List instance, so the parsed market and the scene component share
            // one requirements list until one of them is reassigned.
            market.requirements = marketController.requirements;
            market.resourceForSale = marketController.resourceForSale;
            markets.Add(market);
        }
        return markets;
    }

    public List<MapParser.GasStation> parseGasStations()
    {
        var gasStations = new List<MapParser.GasStation>();
        var gasStationControllers = GameObject.FindObjectsOfType<GasStationParams>();
        foreach (var gasStationController in gasStationControllers)
        {
            var gasStation = new MapParser.GasStation();
            var pointController = gasStationController.GetComponent<PointController>();
            gasStation.locationId = pointController.id;
            gasStations.Add(gasStation);
        }
        return gasStations;
    }

    /// <summary>
    /// Unlike the other parsers, this one returns the component's own blockade value rather than a
    /// new record.
    /// </summary>
    public List<Blockade> parseBlockades()
    {
        var blockades = new List<Blockade>();
        var blockadeControllers = GameObject.FindObjectsOfType<BlockadeParams>();
        foreach (var blockadeController in blockadeControllers)
        {
            var pointController = blockadeController.GetComponent<PointController>();
            // Stamps the blockade with the current id of its point before it is collected, so the
            // id stays correct even if the point's id changed in the scene.
            blockadeController.blockade.locationId = pointController.id;
            blockades.Add(blockadeController.blockade);
        }
        return blockades;
    }

    public MapParser.MapPoints parseMap()
    {
        // Points, cities, roads, markets, gas stations and blockades are each gathered
        // independently from the scene.
        return new MapParser.MapPoints()
        {
            points = parsePoints(),
            cities = parseCities(),
            roads = parseRoads(),
            blackMarkets =parseBlackMarkets(),
            gasStations = parseGasStations(),
            blockades = parseBlockades()
        };
    }
}
