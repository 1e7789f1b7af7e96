/*
 * Tests the map editor in both directions. EditorMapLoader turns MapParser data (points, roads,
 * and the city, black market, gas station and blockade records keyed by point id) into point and
 * road objects under a layout object. EditorController reads such objects back into MapParser
 * data. sampleMap feeds both, so a round trip can be compared field by field. It also checks the
 * triangulator with the shoelace area and ray-crossing helpers, and the debug components that
 * label and name points and roads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapEditorTests : GameTest
{
    /// <summary>
    /// The editor scene's map loader with its point and road prefabs (assets, kept under an
    /// inactive holder so nothing finds them).
    /// </summary>
    private static EditorMapLoader editorLoader(GameObject layout)
    {
        GameObject prefabs = inactive("prefabs");
        EditorMapLoader loader = new GameObject("MapEditor").AddComponent<EditorMapLoader>();
        set(loader, "m_mapPointPrefab", add<PointController>(prefabs, "MapPoint").gameObject);
        set(loader, "m_roadPrefab", add<RoadController>(prefabs, "Road").gameObject);
        set(loader, "m_pointLayout", layout);
        return loader;
    }

    private static MapParser.Point point(int id, string name, float x, float y)
    {
        // Points lie in the z = 0 plane.
        return new MapParser.Point { id = id, locationName = name, position = new Vector3(x, y, 0f) };
    }

    private static MapParser.Road road(int first, int second, int gasCost)
    {
        return new MapParser.Road { firstCityId = first, secondCityId = second, gasCost = gasCost };
    }

    /// <summary>Five points in a row of roads: a gas station, a black market, a blockade and a capital at the end.</summary>
    private static MapParser.MapPoints sampleMap()
    {
        return new MapParser.MapPoints
        {
            points = new List<MapParser.Point> { point(1, "Haven", 0, 0), point(2, "Pump", 2, 1), point(3, "Bazaar", 4, 0), point(4, "Gate", 4, 3), point(5, "Capital", 6, 4) },
            roads = new List<MapParser.Road> { road(1, 2, 3), road(2, 3, 4), road(3, 4, 5), road(4, 5, 6) },
            cities = new List<MapParser.City> { new MapParser.City { locationId = 5, description = "The capital.", rewardCoins = 300, rewardVehicles = "1,2" } },
            blackMarkets = new List<MapParser.BlackMarket> { new MapParser.BlackMarket { locationId = 3, requirements = new List<ResourceType> { ResourceType.AMMO, ResourceType.FOOD }, resourceForSale = ResourceType.MEDICINES } },
            gasStations = new List<MapParser.GasStation> { new MapParser.GasStation { locationId = 2 } },
            blockades = new List<Blockade> { new Blockade { locationId = 4, softCurrencyPrice = 150, infoText = "Pay the toll." } },
        };
    }

    private static string ends(RoadController road)
    {
        // Gives "first-second", e.g. "1-2"; it fails with an exception if either end is null.
        return road.firstPoint.id + "-" + road.secondPoint.id;
    }

    [Fact]
    public void theEditorBuildsTheMapFromParsedDataInPlaceOfTheOldOne()
    {
        PointController oldPoint = new GameObject("old point").AddComponent<PointController>();
        RoadController oldRoad = new GameObject("old road").AddComponent<RoadController>();
        GameObject layout = new GameObject("PointLayout");
        // The layout is moved off the origin so world and local positions differ.
        layout.transform.position = new Vector3(10f, 0f, 0f);
        MapParser.MapPoints map = sampleMap();

        editorLoader(layout).createMap(map);

        // Unity's == null is true for destroyed objects, so building the map removed the existing
        // point and road.
        Assert.True(oldPoint == null);
        Assert.True(oldRoad == null);
        List<PointController> points = layout.GetComponentsInChildren<PointController>().ToList();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, points.Select(p => p.id));
        Assert.Equal(new[] { "Haven", "Pump", "Bazaar", "Gate", "Capital" }, points.Select(p => p.locationName));
        // Positions are world positions, wherever the layout stands.
        Assert.Equal(new Vector3(4f, 3f, 0f), points[3].transform.position);
        // World (4, 3) minus the layout's (10, 0) gives local (-6, 3).
        Assert.Equal(new Vector3(-6f, 3f, 0f), points[3].transform.localPosition);

        List<RoadController> roads = layout.GetComponentsInChildren<RoadController>().ToList();
        Assert.Equal(new[] { "1-2", "2-3", "3-4", "4-5" }, roads.Select(ends));
        Assert.Equal(new[] { 3, 4, 5, 6 }, roads.Select(r => r.gasCost));

        CapitalCityParams city = points[4].GetComponent<CapitalCityParams>();
        Assert.Equal(("The capital.", 300, "1,2"), (city.description, city.rewardCoins, city.rewardVehicles));
        Assert.NotNull(points[1].GetComponent<GasStationParams>());
        BlackMarketParams market = points[2].GetComponent<BlackMarketParams>();
        Assert.Equal(new[] { ResourceType.AMMO, ResourceType.FOOD }, market.requirements);
        Assert.Equal(ResourceType.MEDICINES, market.resourceForSale);
        Assert.Same(map.blockades[0], points[3].GetComponent<BlockadeParams>().blockade);
        // Haven has no special record, so the point controller is its only behaviour.
        Assert.Single(points[0].GetComponents<MonoBehaviour>());
    }

    [Fact]
    public void theEditorSceneBuildsItsOwnMapAtStartAndReadsItBackIntoTheSameData()
    {
        MapParser.MapPoints map = sampleMap();
        // The designer raised the danger of the gate and of the road to it.
        map.points[3].hostility = 2f;
        map.roads[2].hostility = 1.5f;
        set(editorLoader(new GameObject("PointLayout")), "m_mapPoints", map);
        tick();

        // The read-back order is not relied on, so both lists are sorted by id before comparing.
        MapParser.MapPoints parsed = new GameObject("EditorController").AddComponent<EditorController>().parseMap();

        // Hostility reads back 2 on point 4, 1.5 on the road from 3, and 0 everywhere else.
        Assert.Equal(
            map.points.Select(p => (p.id, p.locationName, p.position, p.id == 4 ? 2f : 0f)),
            parsed.points.OrderBy(p => p.id).Select(p => (p.id, p.locationName, p.position, p.hostility)));
        Assert.Equal(
            map.roads.Select(r => (r.firstCityId, r.secondCityId, r.gasCost, r.firstCityId == 3 ? 1.5f : 0f)),
            parsed.roads.OrderBy(r => r.firstCityId).Select(r => (r.firstCityId, r.secondCityId, r.gasCost, r.hostility)));
        MapParser.City city = Assert.Single(parsed.cities);
        Assert.Equal((5, "The capital.", 300, "1,2"), (city.locationId, city.description, city.rewardCoins, city.rewardVehicles));
        MapParser.BlackMarket market = Assert.Single(parsed.blackMarkets);
        Assert.Equal(3, market.locationId);
        Assert.Equal(new[] { ResourceType.AMMO, ResourceType.FOOD }, market.requirements);
        Assert.Equal(ResourceType.MEDICINES, market.resourceForSale);
        Assert.Equal(2, Assert.Single(parsed.gasStations).locationId);
        Blockade blockade = Assert.Single(parsed.blockades);
        Assert.Equal((4, 150, "Pay the toll."), (blockade.LocationId, blockade.SoftCurrencyPrice, blockade.InfoText));
    }

    [Fact]
    public void aRoadWithAnEndMissingIsStillBuiltAndReadBackWithThatEndAtZero()
    {
        GameObject layout = new GameObject("PointLayout");
        MapParser.MapPoints map = sampleMap();
        // No point has id 42, so this road has only one end.
        map.roads.Add(road(5, 42, 9));

        editorLoader(layout).createMap(map);
        RoadController loose = layout.GetComponentsInChildren<RoadController>().Last();
        MapParser.Road parsed = new GameObject("EditorController").AddComponent<EditorController>().parseRoads().Last();

        Assert.Equal(5, loose.firstPoint.id);
        Assert.Null(loose.secondPoint);
        // The missing end reads back as id 0 while the gas cost is kept.
        Assert.Equal((5, 0, 9), (parsed.firstCityId, parsed.secondCityId, parsed.gasCost));
    }

    /// <summary>Twice the signed area of the outline (positive when counter-clockwise).</summary>
    private static float doubleArea(IList<Vector2> outline)
    {
        // Shoelace sum over each edge with wrap-around; for the 2×1 rectangle the terms are 0, 2,
        // 2, 0, giving 4.
        float sum = 0f;
        for (int i = 0; i < outline.Count; i++)
        {
            Vector2 a = outline[i];
            Vector2 b = outline[(i + 1) % outline.Count];
            sum += a.x * b.y - b.x * a.y;
        }
        return sum;
    }

    private static bool inside(Vector2 p, Vector2[] outline)
    {
        bool result = false;
        // j trails i, starting at the last vertex, and the flag flips once per edge crossing a ray
        // to the right of p, so an odd count means inside. The y test keeps a.y and b.y apart, so
        // the division is never by zero.
        for (int i = 0, j = outline.Length - 1; i < outline.Length; j = i++)
        {
            Vector2 a = outline[i];
            Vector2 b = outline[j];
            if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
            {
                result = !result;
            }
        }
        return result;
    }

    /// <summary>
    /// The first outline is a 2×1 rectangle; the second is a concave pentagon notched at (2, 1),
    /// with a double area of 20.
    /// </summary>
    [Theory]
    [InlineData(new float[] { 0, 0, 2, 0, 2, 1, 0, 1 })]
    [InlineData(new float[] { 0, 0, 4, 0, 4, 4, 2, 1, 0, 4 })]
    public void theTriangulatorCoversAnOutlineWithTrianglesIndexingItsVertices(float[] coordinates)
    {
        Vector2[] verts = Enumerable.Range(0, coordinates.Length / 2).Select(i => new Vector2(coordinates[2 * i], coordinates[2 * i + 1])).ToArray();

        int[] indices = ScriptableObject.CreateInstance<FarseerTriangulator>().Triangulate(verts);

        // n vertices give n - 2 triangles, so 6 indices for the rectangle and 9 for the pentagon.
        Assert.Equal(3 * (verts.Length - 2), indices.Length);
        Assert.All(indices, i => Assert.InRange(i, 0, verts.Length - 1));
        float covered = 0f;
        for (int t = 0; t < indices.Length; t += 3)
        {
            Vector2[] triangle = { verts[indices[t]], verts[indices[t + 1]], verts[indices[t + 2]] };
            // Each triangle must wind counter-clockwise and have its centroid inside the outline,
            // which rejects a triangle bridging the notch; the areas together must match the
            // outline's to four decimals.
            Assert.True(doubleArea(triangle) > 0f);
            Assert.True(inside((triangle[0] + triangle[1] + triangle[2]) / 3f, verts));
            covered += doubleArea(triangle);
        }
        Assert.Equal(Math.Abs(doubleArea(verts)), covered, 4);
    }

    private static PointController debugPoint(string name, int id, float hostility)
    {
        GameObject go = inactive("MapPoint");
        add<tk2dTextMesh>(go, "label");
        PointDebug debug = go.AddComponent<PointDebug>();
        // The controller is fetched, not added, so this relies on adding PointDebug having put one
        // on the object.
        PointController controller = go.GetComponent<PointController>();
        controller.locationName = name;
        controller.id = id;
        controller.hostility = hostility;
        set(debug, "m_pointController", controller);
        return controller;
    }

    [Fact]
    public void pointAndRoadLabelsShowTheirNamesRolesAndValuesAndEveryPointGetsItsOwnId()
    {
        // Haven gets the invalid id -1, a scale of 3 and two role components.
        PointController haven = debugPoint("Haven", -1, 2f);
        haven.gameObject.AddComponent<CapitalCityParams>();
        haven.gameObject.AddComponent<GasStationParams>();
        haven.transform.localScale = new Vector3(3f, 3f, 1f);
        PointController gate = debugPoint("Gate", 7, 0f);
        gate.transform.position = new Vector3(4f, 2f, 0f);
        PointController twin = debugPoint("", 7, 0f);
        twin.gameObject.AddComponent<BlackMarketParams>();
        GameObject roadGo = new GameObject("Road");
        RoadController road = roadGo.AddComponent<RoadController>();
        road.firstPoint = haven;
        road.secondPoint = gate;
        road.gasCost = 5;
        road.hostility = 1f;
        tk2dTextMesh roadLabel = add<tk2dTextMesh>(roadGo, "label");
        roadGo.AddComponent<RoadDebug>();
        foreach (PointController point in new[] { haven, gate, twin })
        {
            // Activated only now that names, ids and roads are all set.
            point.gameObject.SetActive(true);
        }

        tick();

        Assert.Equal("Haven\nHostility: 2\n[Capital]\n[Gas station]\n", haven.GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Equal("Point (Haven)", haven.name);
        Assert.Equal(Vector3.one, haven.transform.localScale);
        // The invalid id is replaced by one in 1..999999 and the scale is reset to one.
        Assert.InRange(haven.id, 1, 999999);
        // An empty name leaves the label's first line blank and names the object "Unknown".
        Assert.Equal("\nHostility: 0\n[Black market]\n", twin.GetComponentInChildren<tk2dTextMesh>().text);
        Assert.Equal("Point (Unknown)", twin.name);
        // Two points shared id 7: one of them was given another.
        Assert.NotEqual(gate.id, twin.id);
        Assert.Contains(7, new[] { gate.id, twin.id });

        Assert.Equal("Gas: 5\nHostility: 1", roadLabel.text);
        Assert.Equal("Road (Haven-Gate)", roadGo.name);
        // The road sits midway between Haven at the origin and the gate at (4, 2).
        Assert.Equal(new Vector3(2f, 1f, 0f), roadGo.transform.position);
    }
}
