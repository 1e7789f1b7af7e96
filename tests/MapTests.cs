/*
 * Exercises the Map scene by building its objects in code and wiring their private fields by name
 * with set: the point and road prefabs, the location panel, the map controller with its blockade
 * popup, the skip button, the gas panel, the road view transition and the defense log popups.
 * Prefabs hang under m_prefabs, and frames are ticked so the components start. Each test then
 * drives the scene with simulated clicks, ticks and player data, and checks saved player records,
 * shown texts, tutorial progress in PlayerPrefs, raised events and logged analytics. The finder
 * helpers use Single, so a test fails when a name or id matches no object or more than one.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Shared by mapLoader, blockadePopupPrefab and defenseLogScene, so within one test every
    /// prefab sits under the same holder.
    /// </summary>
    private readonly GameObject m_prefabs;

    public MapTests()
    {
        // xUnit creates a new instance for each test, so every test begins from a freshly started
        // game with its own prefab holder.
        startGame();
        // Prefabs are assets, not scene objects: kept under an inactive holder so nothing finds them.
        m_prefabs = inactive("prefabs");
    }

    /// <summary>
    /// Adds a tk2dTextMesh on a new child named name and sets its text; the empty default suits
    /// meshes the code under test fills in, while defenseLogScene passes a format string.
    /// </summary>
    private static tk2dTextMesh text(GameObject parent, string name, string value = "")
    {
        tk2dTextMesh mesh = add<tk2dTextMesh>(parent, name);
        mesh.text = value;
        return mesh;
    }

    /// <summary>
    /// Writes the player's place and trip in one change: destinationId is -1 in these tests when
    /// not travelling, visited is a comma-separated id list such as "1,3,4", and softCurrency
    /// defaults to 1000, the amount the toll tests spend from.
    /// </summary>
    private static void setPlayer(int areaId, int locationId, int destinationId, string visited, int softCurrency = 1000)
    {
        changePlayer(user =>
        {
            user.AreaId = areaId;
            user.LocationId = locationId;
            user.DestinationId = destinationId;
            user.VisitedLocations = visited;
            user.SoftCurrency = softCurrency;
        });
    }

    /// <summary>The Map scene's loader with its point and road prefabs; returns the point layout.</summary>
    private GameObject mapLoader()
    {
        // The point prefab gets a PointController, a button sending pointClick to the point
        // itself, and a LocationVisualizer whose five visual fields each get a same-named child;
        // childShown later reads those children to see which visual the loader switched on.
        GameObject point = child(m_prefabs, "MapPoint");
        point.AddComponent<PointController>();
        button(point, point, "pointClick");
        LocationVisualizer visualizer = point.AddComponent<LocationVisualizer>();
        foreach (string visual in new[] { "m_pointVisual", "m_capitalCityVisual", "m_blackMarketVisual", "m_gasStationVisual", "m_blockadeVisual" })
        {
            set(visualizer, visual, child(point, visual));
        }
        // The road prefab is a bare RoadController copied for every road.
        GameObject road = child(m_prefabs, "Road");
        road.AddComponent<RoadController>();

        // Layout and loader are scene objects, not under m_prefabs, so the loader runs and the
        // points and roads it builds end up under the layout that is returned.
        GameObject layout = new GameObject("PointLayout");
        GameObject loaderGo = new GameObject("MapLoader");
        RuntimeLocationCreator creator = loaderGo.AddComponent<RuntimeLocationCreator>();
        set(creator, "m_mapPointPrefab", point);
        set(creator, "m_roadPrefab", road);
        set(creator, "m_pointLayout", layout);
        set(loaderGo.AddComponent<RuntimeMapLoader>(), "m_runtimeLocationCreator", creator);
        return layout;
    }

    private static bool childShown(Component parent, string name)
    {
        // Looks only at direct children and at activeSelf, so a visual counts as shown even while
        // its parent is inactive; Single fails the test if the name is missing or repeated.
        return parent.transform.Cast<Transform>().Single(t => t.gameObject.name == name).gameObject.activeSelf;
    }

    /// <summary>
    /// The Map scene: the map and the convoy marker under Map, the location panel, the map controller
    /// with the blockade popup prefab, the skip button and the tutorial manager. Returns Map.
    /// </summary>
    private GameObject mapScene()
    {
        // The point layout goes under Map, so moving or scaling Map, as the road view transition
        // does, carries the points along.
        GameObject map = new GameObject("Map");
        mapLoader().transform.parent = map.transform;
        // The convoy marker also sits under Map; its world position is what the convoy test reads.
        child(map, "Convoy").AddComponent<ConvoyMapPosController>();
        GameObject panel = new GameObject("LocationPanel");
        LocationPanelView view = panel.AddComponent<LocationPanelView>();
        // The visible part of the panel starts inactive, and Object.FindObjectsOfType skips
        // inactive objects, so its name and gasCost texts can be found only after a tap opens it.
        GameObject shown = child(panel, "panel");
        shown.SetActive(false);
        set(view, "m_locationPanelModel", panel.AddComponent<LocationPanelModel>());
        set(view, "m_panelObject", shown);
        set(view, "m_locationNameText", text(shown, "name"));
        set(view, "m_gasCostText", text(shown, "gasCost"));
        // Go lies inside the hidden part and sends go to the panel object, so item("go") finds it
        // only while the panel is open.
        button(child(shown, "go"), panel, "go");
        set(new GameObject("MapController").AddComponent<MapController>(), "m_blockadePopupPrefab", blockadePopupPrefab());
        GameObject skip = new GameObject("SkipButton");
        // Named SkipButton so that item finds it; its click goes to the SkipMoving on the same
        // object.
        button(skip, skip.AddComponent<SkipMoving>().gameObject, "click");
        new GameObject("TutorialManager").AddComponent<TutorialManager>();
        // Two frames pass before the scene is returned, so its components have updated before a
        // test acts.
        tick(2);
        return map;
    }

    private static tk2dUIItem item(string name)
    {
        // Searches only active tk2dUIItems by object name; a button under an inactive parent, such
        // as Go before a tap, is not found.
        return Object.FindObjectsOfType<tk2dUIItem>().Single(i => i.name == name);
    }

    private static bool tapPoint(int id)
    {
        // Clicks the point whose PointController id matches and returns simulateClick's result,
        // which the tests read as whether the click was accepted.
        return Object.FindObjectsOfType<PointController>().Single(p => p.id == id).GetComponent<tk2dUIItem>().simulateClick();
    }

    private static string shownText(string name)
    {
        // Reads the only active mesh with that name, so it sees open panels and popups only.
        return Object.FindObjectsOfType<tk2dTextMesh>().Single(t => t.name == name).text;
    }

    private static int tutorialPart()
    {
        // Tutorial progress lives in PlayerPrefs under CURRENT_TUTORIAL_PART, read as 0 when never
        // set.
        return PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0);
    }

    [Fact]
    public void tappingAReachablePointShowsItsNameAndRoadGasCostAndEndsTheTutorialsPointStep()
    {
        // Part 7 is the step that a point tap completes; the tap on point 3 moves it to 8.
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 7);
        enterArea(1);
        mapScene();

        // Point 3, the black market, is one road from the start point 1, so the tap opens the
        // panel.
        Assert.True(tapPoint(3));

        Assert.Equal("Scrap Bazaar", shownText("name"));
        // 12 is road 1-3's gas cost, shown as text.
        Assert.Equal("12", shownText("gasCost"));
        Assert.True(item("go").isActiveAndEnabled);
        Assert.Equal(8, tutorialPart());
    }

    [Fact]
    public void anUnreachablePointOpensNothingAndGoIsRefusedWithTooLittleGas()
    {
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 7);
        enterArea(1);
        // 11 gas is one short of road 1-3's cost of 12.
        changePlayer(user => user.Gas = 11);
        mapScene();

        // No road joins points 1 and 4, so this tap opens nothing.
        tapPoint(4);

        // With the panel still inactive no text mesh is active anywhere, and the tutorial stays at
        // 7.
        Assert.Empty(Object.FindObjectsOfType<tk2dTextMesh>());
        Assert.Equal(7, tutorialPart());

        // The tap on point 3 still opens the panel and ends the point step, but Go with 11 of the
        // 12 gas needed is refused.
        tapPoint(3);
        item("go").simulateClick();

        // Gas stays at 11 and no destination is saved (-1).
        Assert.Equal((11, -1), (player().Gas, player().DestinationId));
        Assert.Equal(8, tutorialPart());
    }

    [Fact]
    public void theConvoyMarkerStandsOnItsPointOrAlongTheRoadByItsPosition()
    {
        // Position counts the gas steps already taken on road 1-3, whose cost is 12.
        setPlayer(1, 1, 3, "1");
        changePlayer(user => user.Position = 3);
        mapScene();
        Transform convoy = Object.FindObjectOfType<ConvoyMapPosController>().transform;

        // While on a road the marker is placed by Position between the points: (0.5, 1, 0) at step
        // 3 of 12, then (2, 4, 0), point 3's own place, once the skip lands it there.
        Assert.Equal(new Vector3(0.5f, 1f, 0f), convoy.position);

        item("SkipButton").simulateClick();

        Assert.Equal(new Vector3(2f, 4f, 0f), convoy.position);
    }

    [Fact]
    public void theMapIsBuiltFromTheDatabaseWithItsPointsRoadsAndRoles()
    {
        int loaded = 0;
        // Counts MapLoadedEvent while the loader alone builds the map; one frame is enough and it
        // fires exactly once.
        EventManager.Instance.AddListener<MapLoadedEvent>(e => loaded++);
        GameObject layout = mapLoader();

        tick();

        Assert.Equal(1, loaded);
        List<PointController> points = layout.GetComponentsInChildren<PointController>().ToList();
        // Points come out as children in id order 1 to 9, so an index is the id minus one:
        // points[3] is point 4, the blockade.
        Assert.Equal(Enumerable.Range(1, 9), points.Select(p => p.id));
        PointController blockade = points[3];
        Assert.Equal(new Vector3(0f, 6f, 0f), blockade.transform.localPosition);
        Assert.Equal("Checkpoint", blockade.locationName);
        Assert.Equal(2f, blockade.hostility);
        Assert.Equal(150, blockade.GetComponent<BlockadeParams>().blockade.SoftCurrencyPrice);
        // The blockade shows its blockade visual with the plain point visual switched off, while
        // point 1 keeps the plain one.
        Assert.True(childShown(blockade, "m_blockadeVisual"));
        Assert.False(childShown(blockade, "m_pointVisual"));
        Assert.True(childShown(points[0], "m_pointVisual"));
        // points[1] is point 2, the gas station.
        Assert.NotNull(points[1].GetComponent<GasStationParams>());
        Assert.True(childShown(points[1], "m_gasStationVisual"));
        BlackMarketParams market = points[2].GetComponent<BlackMarketParams>();
        // The black market, point 3, asks for ammo and food and sells medicines.
        Assert.Equal(new[] { ResourceType.AMMO, ResourceType.FOOD }, market.requirements);
        Assert.Equal(ResourceType.MEDICINES, market.resourceForSale);
        Assert.Equal(300, points[4].GetComponent<CapitalCityParams>().rewardCoins);
        Assert.True(childShown(points[4], "m_capitalCityVisual"));
        // A capital without a requirement gets one drawn while the map loads.
        Assert.InRange(DBProvider.instance<I_MapDBProvider>().getCapitalCity(5).RequirementType, 1, 3);

        List<RoadController> roads = layout.GetComponentsInChildren<RoadController>().ToList();
        // Roads are named lower id first and come in this order, so roads[3] is road 3-4; points 6
        // to 9 have roads of their own and none joins them to points 1 to 5.
        Assert.Equal(new[] { "1-2", "1-3", "2-3", "3-4", "4-5", "6-7", "8-9" }, roads.Select(r => r.firstPoint.id + "-" + r.secondPoint.id));
        Assert.Equal(8, roads[3].gasCost);
        // The middle (1, 5, 0) lies halfway between point 4 at (0, 6, 0) and point 3, which puts
        // point 3 at (2, 4, 0).
        Assert.Equal(new Vector3(1f, 5f, 0f), roads[3].getMiddlePoint());
    }

    [Fact]
    public void theGasPanelCountsDownToTheNextRefuelAndHidesTheTimerOnceTheTankIsFull()
    {
        // One gas below the tank of 100, so the refuel timer runs.
        changePlayer(user => user.Gas = 99);
        new GameObject("MapController").AddComponent<MapController>();
        // The panel stays inactive while its fields are set; Unity runs Awake and OnEnable only
        // once the object is active, so they see the wiring.
        GameObject panel = inactive("GasPanel");
        GasPanelView view = panel.AddComponent<GasPanelView>();
        tk2dTextMesh gasText = text(panel, "gas");
        tk2dTextMesh timerText = text(panel, "timer");
        tk2dSlicedSprite background = add<tk2dSlicedSprite>(panel, "background");
        set(view, "m_textMesh", gasText);
        set(view, "m_timerTextMesh", timerText);
        set(view, "m_timerObject", timerText.gameObject);
        set(view, "m_smallPanelHeight", 40);
        set(view, "m_fullPanelHeight", 70);
        set(view, "m_background", background);
        // The background is 70 high while the timer row shows and 40 once it hides.
        panel.SetActive(true);

        // Each tick here is given 1f; after the first the timer shows a full minute until the next
        // gas.
        tick(1, 1f);

        Assert.Equal("99/100", gasText.text);
        Assert.Equal("01:00", timerText.text);
        Assert.True(timerText.gameObject.activeSelf);
        Assert.Equal(70f, background.dimensions.y);

        tick(29, 1f);

        // 29 more ticks take the timer from 01:00 to 00:30.
        Assert.Equal("00:30", timerText.text);

        // The panel hidden with its screen and shown again still counts down.
        panel.SetActive(false);
        // Ten ticks pass while the panel is hidden; after one more shown tick the timer reads
        // 00:19, eleven seconds below 00:30, so hidden time is counted.
        tick(10, 1f);
        panel.SetActive(true);
        tick(1, 1f);

        Assert.Equal("00:19", timerText.text);

        // 19 more ticks reach the refuel: gas 99 becomes 100, the timer row hides and the
        // background shrinks to the small height 40.
        tick(19, 1f);

        Assert.Equal(100, player().Gas);
        Assert.Equal("100/100", gasText.text);
        Assert.False(timerText.gameObject.activeSelf);
        Assert.Equal(40f, background.dimensions.y);
    }

    /// <summary>The blockade popup prefab that the Map controller opens.</summary>
    private GameObject blockadePopupPrefab()
    {
        // Built under m_prefabs, so only the copy the controller opens is active and can be found.
        GameObject popup = child(m_prefabs, "BlockadePopup");
        BlockadePopupView view = popup.AddComponent<BlockadePopupView>();
        tk2dTextMesh details = text(popup, "details");
        tk2dTextMesh price = text(popup, "price");
        // The pay button sends payTax to the popup and gets a ButtonLockSwitch with its own
        // BoxCollider2D and a locked overlay; while locked its simulateClick returns false.
        tk2dUIItem payButton = button(child(popup, "pay"), popup, "payTax");
        ButtonLockSwitch lockSwitch = payButton.gameObject.AddComponent<ButtonLockSwitch>();
        set(lockSwitch, "m_buttonBoxCollider", payButton.gameObject.AddComponent<BoxCollider2D>());
        set(lockSwitch, "m_lockedOverride", child(popup, "locked"));
        set(view, "m_detailsText", details);
        set(view, "m_priceText", price);
        set(view, "m_popupObject", popup);
        set(view, "m_payButtonLockSwitch", lockSwitch);
        return popup;
    }

    [Fact]
    public void payingTheBlockadeTollSendsTheConvoyOnAlongTheRoadItDidNotComeBy()
    {
        // Standing at the blockade, point 4, after coming by 1 and 3; the popup opens as the scene
        // loads, with no tap.
        setPlayer(1, 4, -1, "1,3,4");
        List<ConvoyMoveStartedEvent> moves = listen<ConvoyMoveStartedEvent>();
        mapScene();
        GameObject popup = Object.FindObjectOfType<BlockadePopupView>().gameObject;

        Assert.Equal("Raiders hold the checkpoint. Pay the toll to pass.", shownText("details"));
        Assert.Equal("150", shownText("price"));

        Assert.True(item("pay").simulateClick());

        // Paying takes the 150 toll from 1000 (850), keeps the convoy at 4 and starts it toward 5
        // on road 4-5, spending that road's 10 gas from 60 and raising one move event.
        User user = player();
        Assert.Equal(850, user.SoftCurrency);
        Assert.Equal(4, user.LocationId);
        Assert.Equal(5, user.DestinationId);
        Assert.Equal(60 - 10, user.Gas);
        Assert.Equal(5, Assert.Single(moves).destinationId);
        // The popup is destroyed; Unity's == null is true for destroyed objects.
        Assert.True(popup == null);
        Assert.Contains("CURRENCY_SOFT_SPENT", loggedEvents());
    }

    [Fact]
    public void withoutEnoughCoinsTheBlockadePayButtonIsLockedAndPayingChangesNothing()
    {
        // 149 coins, one short of the 150 toll.
        setPlayer(1, 4, -1, "1,3,4", softCurrency: 149);
        mapScene();
        GameObject popup = Object.FindObjectOfType<BlockadePopupView>().gameObject;

        // The locked button refuses the click, and calling payTax directly changes nothing either,
        // so payTax itself refuses the payment.
        Assert.False(item("pay").simulateClick());
        popup.GetComponent<BlockadePopupView>().payTax();

        User user = player();
        Assert.Equal(149, user.SoftCurrency);
        Assert.Equal(-1, user.DestinationId);
        Assert.True(popup != null);
        Assert.DoesNotContain("CURRENCY_SOFT_SPENT", loggedEvents());
    }

    [Fact]
    public void arrivingAtTheBlockadeOpensItsPopup()
    {
        // Heading from 3 to the blockade at 4, with no popup yet.
        setPlayer(1, 3, 4, "1,3");
        mapScene();
        Assert.Null(Object.FindObjectOfType<BlockadePopupView>());

        // Skipping lands the convoy on 4, and one frame later the popup is open with its 150
        // price.
        item("SkipButton").simulateClick();
        tick();

        Assert.Equal("150", shownText("price"));
    }

    [Fact]
    public void skippingTheRoadArrivesAtOnceAndRaisesThePositionAndArrivalEvents()
    {
        setPlayer(1, 1, 3, "1");
        List<GameEvent> raised = new List<GameEvent>();
        // Both events go into one list so their order is checked: position change first, arrival
        // second.
        EventManager.Instance.AddListener<ConvoyPositionChanged>(raised.Add);
        EventManager.Instance.AddListener<ConvoyLocationReachedEvent>(raised.Add);
        // Only the skip button is built, with no Map scene, so the skip works from player data
        // alone.
        GameObject skip = new GameObject("SkipButton");
        skip.AddComponent<SkipMoving>();
        tk2dUIItem skipButton = button(skip, skip, "click");

        skipButton.simulateClick();

        User user = player();
        Assert.Equal(3, user.LocationId);
        Assert.Equal(-1, user.DestinationId);
        Assert.Equal("1,3", user.VisitedLocations);
        ConvoyPositionChanged position = Assert.IsType<ConvoyPositionChanged>(raised[0]);
        Assert.Equal((3, -1), (position.locationId, position.destinationId));
        Assert.Equal(3, Assert.IsType<ConvoyLocationReachedEvent>(raised[1]).locationId);

        raised.Clear();
        // With no destination left, a second skip raises nothing and adds no visit.
        skipButton.simulateClick();

        Assert.Empty(raised);
        Assert.Equal("1,3", player().VisitedLocations);
    }

    [Fact]
    public void goSpendsTheRoadsGasSavesTheDestinationEndsTheTutorialsGoStepAndZoomsIntoTheRoadView()
    {
        // Part 8 is the Go step; Go moves it to 9, the scout step.
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 8);
        setPlayer(1, 3, -1, "1,3");
        // Cleared here so the final assertion shows that the transition sets it.
        SceneBlackoutTransitionOut.continueFadeTransition = false;
        GameObject center = new GameObject("ZoomCenter");
        GameObject map = mapScene();
        // The blackout starts fully transparent; the transition fades its alpha to 1.
        SpriteRenderer blackout = new GameObject("Blackout").AddComponent<SpriteRenderer>();
        blackout.color = new Color(0f, 0f, 0f, 0f);
        // Kept inactive while its fields are set so the controller wakes with them in place.
        GameObject transitionGo = inactive("RoadViewTransition");
        RoadViewTransitionController transition = transitionGo.AddComponent<RoadViewTransitionController>();
        // The transition's LoadScene is aimed at RIVAL_SCOUT; at tutorial part 9 the scene that
        // ends up loaded is RivalScoutTutorial.
        transitionGo.GetComponent<LoadScene>().scene = LoadScene.GameScenes.RIVAL_SCOUT;
        GameObject animation = inactive("TransitionAnimation");
        GameObject clickBlocker = inactive("ClickBlocker");
        set(transition, "m_spriteRenderer", blackout);
        set(transition, "fadeDuration", 0.5f);
        set(transition, "scaleDuration", 1f);
        set(transition, "m_scaleTransform", map.transform);
        set(transition, "m_transformCenter", center.transform);
        set(transition, "m_transitionAnimation", animation);
        set(transition, "m_clickBlocker", clickBlocker);
        transitionGo.SetActive(true);

        // Point 4 is one road up from 3; Go spends road 3-4's 8 gas, 60 - 8 = 52, and saves
        // destination 4.
        tapPoint(4);
        item("go").simulateClick();

        Assert.Equal((52, 4), (player().Gas, player().DestinationId));
        Assert.Equal(9, tutorialPart());
        // Straight away the animation and click blocker turn on and Map is reparented under the
        // zoom center, so scaling the center zooms the map.
        Assert.True(animation.activeSelf);
        Assert.True(clickBlocker.activeSelf);
        Assert.Same(center.transform, map.transform.parent);

        // After 20 frames the scene is still AreasMap and the zoom is partway, its scale between
        // 1.5 and 2.
        tick(20);

        Assert.Equal("AreasMap", SceneManager.GetActiveScene().name);
        Assert.InRange(center.transform.localScale.x, 1.5f, 2f);

        tick(40);

        // Once done: scale 2, the map offset by (-2, -4, 0), the camera location
        // calcCameraLocation gives for point 3, the blackout opaque and the fade flag set.
        Assert.Equal(new Vector3(2f, 2f, 2f), center.transform.localScale);
        Assert.Equal(new Vector3(-2f, -4f, 0f), map.transform.localPosition);
        Assert.Equal(1f, blackout.color.a);
        Assert.True(SceneBlackoutTransitionOut.continueFadeTransition);
        // At the tutorial's scout step the road view is its tutorial version.
        Assert.Equal("RivalScoutTutorial", SceneManager.GetActiveScene().name);
    }

    private static List<FightEvent> fights()
    {
        // Three fights whose sums the log test checks: coins 120 + 80 - 150 = 50, ammo 10 - 40 =
        // -30, food 15 - 15 = 0, medicines 5.
        return new List<FightEvent>
        {
            new FightEvent { result = FightEvent.Result.WIN, coins = 120, cargo = { { ResourceType.AMMO, 10 }, { ResourceType.MEDICINES, 5 } } },
            new FightEvent { result = FightEvent.Result.WIN, coins = 80, cargo = { { ResourceType.FOOD, 15 } } },
            new FightEvent { result = FightEvent.Result.DEFEAT, coins = -150, cargo = { { ResourceType.AMMO, -40 }, { ResourceType.FOOD, -15 } } },
        };
    }

    /// <summary>
    /// The Map scene's MapModel and defense log popup manager with the popup prefab, started the
    /// given hours after the player's last command.
    /// </summary>
    private DefenseLogPopupsManager defenseLogScene(out MapModel model, double hoursAway = 0)
    {
        // LastCommandTime is moved hoursAway hours back and saved before the MapModel is added, so
        // the model finds that time away when it starts; at 0 there is none.
        User user = UserDBHelper.getPlayerData();
        user.LastCommandTime = System.DateTime.Now.AddHours(-hoursAway).Ticks;
        save(user);
        model = new GameObject("MapModel").AddComponent<MapModel>();
        GameObject popup = child(m_prefabs, "DefenseLogPopup");
        DefenseLogView view = popup.AddComponent<DefenseLogView>();
        set(view, "m_popupObject", popup);
        set(view, "m_descriptionText", text(popup, "description", "Rivals attacked your convoy {0} times"));
        // Each text field and each sign child gets a child of the same name, the names that shown
        // and childShown look up.
        foreach (string field in new[] { "m_winQtyText", "m_defeatQtyText", "m_coinsText", "m_ammoText", "m_foodText", "m_medicinesText" })
        {
            set(view, field, text(popup, field));
        }
        foreach (string field in new[] { "m_coinsSign", "m_ammoSign", "m_foodSign", "m_medicinesSign" })
        {
            set(view, field, child(popup, field));
        }
        set(view, "m_earnColor", Color.green);
        set(view, "m_lostColor", Color.red);
        set(view, "m_defaultColor", Color.white);
        // The manager opens its popup copy under itself, where the tests find the DefenseLogView.
        DefenseLogPopupsManager manager = new GameObject("DefenseLogPopups").AddComponent<DefenseLogPopupsManager>();
        set(manager, "m_defenseLogPopupPrefab", popup);
        set(manager, "m_mapModel", model);
        // Two frames let the model and manager start before the test acts.
        tick(2);
        return manager;
    }

    private static (string, Color) shown(DefenseLogView view, string name)
    {
        // Returns the named mesh's text together with its color, so each signed sum is checked in
        // one assertion.
        tk2dTextMesh mesh = view.GetComponentsInChildren<tk2dTextMesh>().Single(t => t.gameObject.name == name);
        return (mesh.text, mesh.color);
    }

    [Fact]
    public void theDefenseLogShowsWinsDefeatsAndTheNetCoinsAndCargoWithTheirSigns()
    {
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 38);
        DefenseLogPopupsManager manager = defenseLogScene(out MapModel model);

        // Setting defenseLog on the model and ticking once opens the popup.
        model.defenseLog = fights();
        tick();

        DefenseLogView view = manager.GetComponentInChildren<DefenseLogView>();
        // The {0} in the description becomes 3, the number of fights.
        Assert.Equal("Rivals attacked your convoy 3 times", shown(view, "description").Item1);
        Assert.Equal("2", shown(view, "m_winQtyText").Item1);
        Assert.Equal("1", shown(view, "m_defeatQtyText").Item1);
        // Sums show as magnitudes colored by sign: 50 coins green, ammo -30 as 30 in red, food 0
        // in white with its sign hidden, medicines 5 green.
        Assert.Equal(("50", Color.green), shown(view, "m_coinsText"));
        Assert.Equal(("30", Color.red), shown(view, "m_ammoText"));
        Assert.Equal(("0", Color.white), shown(view, "m_foodText"));
        Assert.Equal(("5", Color.green), shown(view, "m_medicinesText"));
        Assert.True(childShown(view, "m_coinsSign"));
        Assert.True(childShown(view, "m_ammoSign"));
        Assert.False(childShown(view, "m_foodSign"));
        Assert.True(childShown(view, "m_medicinesSign"));
        Assert.Contains("DEFENSE_LOG_SCREEN_SHOWN", loggedEvents());
    }

    [Fact]
    public void afterTimeAwayTheMapOpensTheDefenseLogOfAFightAFrameAndAppliesThem()
    {
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 38);
        // Gives the player 15 of resource id 1, which the assertions read as ammo.
        save(new GameResource { Id = 1, UserId = 0, Value = 15 });
        // This seed draws win, defeat, defeat, win, defeat, win against the chance of 0.5 + 0.05.
        Random.InitState(3);
        // Two hours away: on start the model makes fights itself, applies them and opens the
        // popup, without the test setting defenseLog.
        DefenseLogPopupsManager manager = defenseLogScene(out _, hoursAway: 2);

        DefenseLogView view = manager.GetComponentInChildren<DefenseLogView>();
        Assert.Equal("Rivals attacked your convoy 6 times", shown(view, "description").Item1);
        Assert.Equal(("3", "3"), (shown(view, "m_winQtyText").Item1, shown(view, "m_defeatQtyText").Item1));
        // The first defeat takes 10 ammo, the second the 5 left, the third finds none.
        Assert.Equal(("90", "15"), (shown(view, "m_coinsText").Item1, shown(view, "m_ammoText").Item1));
        // The net 90 coins land on the player's 1000 (1090), ammo is drained to 0, and
        // LastCommandTime is moved up to the present.
        Assert.Equal((1090, 0), (player().SoftCurrency, UserDBHelper.getResourceValue(ResourceType.AMMO)));
        Assert.InRange(new System.DateTime(player().LastCommandTime), System.DateTime.Now.AddMinutes(-1), System.DateTime.Now);
    }

    [Theory]
    [InlineData(5, 1, 3, true)]
    [InlineData(5, 0, 3, false)]
    [InlineData(38, 0, 0, false)]
    public void theDefenseLogPopupOpensOnlyAtItsTutorialStateAndWithFights(int tutorialPart, int chapterEnd, int fightCount, bool opens)
    {
        // Rows: part 5 with the chapter-end flag 1 and three fights opens; the same without the
        // flag does not; part 38 with no fights does not.
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", tutorialPart);
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", chapterEnd);
        DefenseLogPopupsManager manager = defenseLogScene(out MapModel model);

        model.defenseLog = fights().Take(fightCount).ToList();
        tick();

        // The popup and its logged event come together: both or neither.
        Assert.Equal(opens, manager.GetComponentInChildren<DefenseLogView>() != null);
        Assert.Equal(opens, loggedEvents().Contains("DEFENSE_LOG_SCREEN_SHOWN"));
    }
}
