/*
 * Tests of the car fight. The constructor starts collecting finish and put-on-field events and
 * points the PrefabsHolder asset's units 1 to 3, gun 2 and crews 1 and 2 at prefabs built in code.
 * Each test builds the scene through loadCarFight for a rival user and drops cards from the hand
 * by pressing, moving and releasing the pointer. It then runs frames, mostly of 0.1 s, until the
 * fight reaches the state it checks. The checks cover the cars on the field, health changes from
 * bumps, guns and the welder, the tutorial steps, the end of the fight and what the player record
 * keeps afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Step = TutorialManager.TutorialSequence;

/// <summary>
/// The CarFight scene as its scene file holds it: the model with its unit creator and the rival's
/// places, the fire zone, a junction, and the hand's three cards with their delegate and the touch driver; the vehicle,
/// gun, bullet and crew prefabs the PrefabsHolder asset references (scripts and colliders, no art).
/// Lanes: the rival's cars drive at x 0 and 4, the junction stands at x 8.
/// </summary>
public class CarFightTests : GameTest
{
    /// <summary>
    /// Set by loadCarFight; its gameStatus is read once the fight ends.
    /// </summary>
    private CarFightModel m_model;
    private DragAndDropHandDelegate m_hand;
    /// <summary>
    /// The three hand slots in order: card i sits at x 2i, y -8.
    /// </summary>
    private readonly List<GameObject> m_cards = new List<GameObject>();
    /// <summary>
    /// Filled from construction on, before any scene is built, so no event is missed.
    /// </summary>
    private readonly List<GameFinishEvent> m_finished;
    private readonly List<PutCarOnFieldEvent> m_putOnField;

    /// <summary>
    /// xUnit makes a new instance for each test, so the listeners and the prefab wiring are set up
    /// anew for every test.
    /// </summary>
    public CarFightTests()
    {
        m_finished = listen<GameFinishEvent>();
        m_putOnField = listen<PutCarOnFieldEvent>();
        holdPrefabs();
    }

    /// <summary>
    /// A BoxCollider2D of default size under a width by height scale gives a box of that size;
    /// boxes are triggers unless isTrigger is passed false, as it is for bodies and cards.
    /// </summary>
    private static GameObject box(GameObject parent, string name, float width, float height, bool isTrigger = true)
    {
        GameObject go = child(parent, name);
        go.transform.localScale = new Vector3(width, height, 1f);
        go.AddComponent<BoxCollider2D>().isTrigger = isTrigger;
        return go;
    }

    /// <summary>
    /// Gives an object the two components a bullet's target carries; used for the vehicle body and
    /// the junction body.
    /// </summary>
    private static void target(GameObject go)
    {
        go.AddComponent<BulletObstacle>();
        go.AddComponent<BulletDamageReceiver>();
    }

    /// <summary>
    /// Vehicles: a 1 x 1 bumper and body and a 6 x 6 view; gun 2 (the window gun) and crews 1 and 2
    /// shoot 0.2 x 0.2 bullets. The other guns have no prefab.
    /// </summary>
    private static void holdPrefabs()
    {
        GameObject assets = inactive("Assets");
        GameObject vehicle = child(assets, "Vehicle");
        // The bumper is a trigger carrying the collision listener; the body is the solid target.
        GameObject bumper = box(vehicle, "Bumper", 1f, 1f);
        VehicleCollisionListener listener = bumper.AddComponent<VehicleCollisionListener>();
        target(box(vehicle, "Body", 1f, 1f, false));
        BasicTargetDetector detector = vehicle.AddComponent<BasicTargetDetector>();
        set(box(vehicle, "View", 6f, 6f).AddComponent<VisibleZoneDetector>(), "m_targetDetector", detector);
        add<SpeedEffectReceiver>(vehicle, "Effects");
        GameObject gunSlot = child(vehicle, "GunSlot");
        WindowGunSlot slot = gunSlot.AddComponent<WindowGunSlot>();
        slot.handLeftSlot = child(gunSlot, "HandLeft");
        slot.handRightSlot = child(gunSlot, "HandRight");
        set(vehicle.AddComponent<VehicleBehavior>(), "m_vehicleCollisionListener", listener);
        set(vehicle.AddComponent<VehicleCollisionResolver>(), "m_vehicleCollisionListener", listener);
        vehicle.AddComponent<TeamMarker>();
        set(vehicle.AddComponent<GunController>(), "m_gunSlot", gunSlot);
        vehicle.AddComponent<EffectManager>();

        // One bullet prefab is shared by the window gun and the flamer.
        BulletBehaviour bullet = box(assets, "Bullet", 0.2f, 0.2f).AddComponent<BulletBehaviour>();
        child(assets, "HandGun").AddComponent<Animator>();
        GameObject windowGun = child(assets, "WindowGun");
        set(windowGun.AddComponent<GunBehaviour>(), "m_bulletPrefab", bullet);
        set(windowGun.AddComponent<WindowGunVisualization>(), "m_gunPrefab", assets.transform.Find("HandGun").gameObject);
        GameObject flamer = child(assets, "Flamer");
        set(flamer.AddComponent<GunBehaviour>(), "m_bulletPrefab", bullet);
        child(assets, "Welder").AddComponent<WelderBehaviour>();

        // The assignments below change the loaded holder asset itself.
        PrefabsHolder holder = Resources.Load("PrefabsHolder") as PrefabsHolder;
        // Bodies 1, 2 and 3 all use the same vehicle prefab.
        for (int bodyId = 1; bodyId <= 3; bodyId++)
        {
            holder.getUnit(bodyId).bodyPrefab = vehicle;
        }
        holder.getGun(2).gunPrefab = windowGun;
        // Crew 1 uses the flamer, which shoots the shared bullet, and crew 2 uses the welder.
        holder.getCrew(1).prefab = flamer;
        holder.getCrew(2).prefab = assets.transform.Find("Welder").gameObject;
    }

    private static Transform point(string name, float x, float y)
    {
        // A bare transform placed in world space; the scene uses these as lane, launch and
        // slow-down points.
        Transform t = new GameObject(name).transform;
        t.position = new Vector3(x, y);
        return t;
    }

    /// <summary>
    /// The road view hands the rival on and loads the scene; its objects wake and the first frame runs.
    /// </summary>
    private void loadCarFight(int rivalUserId)
    {
        // The rival is set before the scene is activated, so the model has it when it wakes.
        CarFightModel.rivalUserId = rivalUserId;
        GameObject scene = inactive("CarFight");
        GameObject camera = child(scene, "Main Camera");
        camera.tag = "MainCamera";
        // tk2dCamera requires a Camera, so one comes with it; the MainCamera tag makes that camera
        // the one Camera.main returns.
        camera.AddComponent<tk2dCamera>();
        UnitCreator creator = scene.AddComponent<UnitCreator>();
        m_model = scene.AddComponent<CarFightModel>();
        set(m_model, "m_unitCreator", creator);
        set(m_model, "m_defensePoints", new List<Transform> { point("Defense0", 0f, 0f), point("Defense1", 4f, 0f) });
        // The 30 x 32 fire zone centred at (0, 9) spans x -15 to 15 and y -7 to 25. It holds the
        // launch point (y -6), the drop points at x 12 and the junction at (8, 10), but not the
        // cards at y -8.
        GameObject fireZone = box(scene, "FireZone", 30f, 32f);
        fireZone.tag = "FireZone";
        fireZone.transform.position = new Vector3(0f, 9f);
        GameObject junction = child(scene, "Junction");
        junction.AddComponent<TeamMarker>().teamType = TeamType.DEFENSE;
        set(set(junction.AddComponent<Junction>(), "m_junctionId", 1).GetComponent<HealthController>(), "m_health", 14);
        target(box(junction, "Body", 1f, 1f, false));
        junction.transform.position = new Vector3(8f, 10f);
        for (int i = 0; i < 3; i++)
        {
            // Cards are solid 1 x 1 boxes, 2 units apart at y -8, below the fire zone.
            m_cards.Add(box(scene, "Card" + i, 1f, 1f, false));
            m_cards[i].transform.position = new Vector3(2f * i, -8f);
        }
        m_hand = scene.AddComponent<DragAndDropHandDelegate>();
        set(m_hand, "m_handSlots", m_cards);
        set(m_hand, "m_unitCreator", creator);
        set(m_hand, "m_carFightModel", m_model);
        set(m_hand, "m_launchPoint", point("Launch", 0f, -6f));
        set(m_hand, "m_slowDownPoint", point("SlowDown", 0f, 8f));
        set(scene.AddComponent<UIDragAndDrop.DragAndDropController>(), "m_dragAndDropDelegate", m_hand);
        // Everything is wired before activation; then one 0.1 s frame runs so the scene has
        // started.
        scene.SetActive(true);
        tick(1, 0.1f);
    }

    /// <summary>
    /// The player presses a card of the hand, moves it to x, y and lets it go.
    /// </summary>
    private void dragCarToField(int card, float x, float y)
    {
        // Press on the card, move to the target while still pressed, then release there: three
        // pointer events.
        pointer(m_cards[card].transform.position, true);
        pointer(new Vector2(x, y), true);
        pointer(new Vector2(x, y), false);
    }

    private static VehicleBehavior unit(int vehicleId, TeamType team)
    {
        // FindObjectsOfType skips inactive objects, so a car taken back into the hand, or
        // destroyed, gives null here.
        return UnityEngine.Object.FindObjectsOfType<VehicleBehavior>().FirstOrDefault(v => v.vehicleId == vehicleId && v.GetComponent<TeamMarker>().teamType == team);
    }

    private static int health(VehicleBehavior vehicle)
    {
        return vehicle.GetComponent<HealthController>().health;
    }

    private static void tickUntil(Func<bool> done)
    {
        // At most 600 frames of 0.1 s, that is 60 s of game time; the assert fails the test if the
        // condition is still false.
        for (int i = 0; i < 600 && !done(); i++)
        {
            tick(1, 0.1f);
        }
        Assert.True(done());
    }

    [Fact]
    public void aCarDroppedOnTheFieldDrivesWithItsCrewAndCanBePutAgainOnceBackInTheHand()
    {
        loadCarFight(1);
        // The third card is hidden from the start.
        Assert.False(m_cards[2].activeSelf);

        dragCarToField(0, 12f, 0f);

        // One drop raises one put-on-field event and hides its card.
        Assert.Single(m_putOnField);
        Assert.False(m_cards[0].activeSelf);
        // Card 0 is vehicle 1 of the attacking team.
        VehicleBehavior buggy = unit(1, TeamType.ATTACK);
        // The car starts within 0.5 of the launch point's y of -6.
        Assert.Equal(-6f, buggy.transform.position.y, 0.5f);
        Assert.Equal(1.2f, buggy.GetComponentInChildren<GunBehaviour>().firePeriod);
        Assert.True(buggy.GetComponent<BHTVehicleObserver>().isBoosting);
        // The car drives until it is taken back: its card shows again, and the car object is
        // deactivated rather than destroyed.
        tickUntil(() => m_cards[0].activeSelf);
        Assert.False(buggy.gameObject.activeSelf);

        dragCarToField(0, 12f, 0f);

        Assert.Equal(2, m_putOnField.Count);
        // Dropping again reuses the same car object, back at the launch y, and no second car of id
        // 1 appears.
        Assert.True(buggy.gameObject.activeSelf);
        Assert.Equal(-6f, buggy.transform.position.y, 0.5f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<VehicleBehavior>(), v => v.vehicleId == 1 && v.GetComponent<TeamMarker>().teamType == TeamType.ATTACK);
    }

    [Fact]
    public void theTutorialsCarFightStepsEndWithTheirPopupsAndTheFirstDropAndCloseTheGeneralChapter()
    {
        startAt(Step.CARFIGHT_ARROW_POPUP_RIVAL);
        tutorialScene(new[] { Step.CARFIGHT_ARROW_POPUP_RIVAL, Step.CARFIGHT_ARROW_POPUP_JUNCTION, Step.CARFIGHT_SURVIVE },
            Step.CARFIGHT_DRAG_AND_DROP, Step.CARFIGHT_TIME_LIMIT);
        loadCarFight(1);

        doStep(Step.CARFIGHT_ARROW_POPUP_RIVAL);
        doStep(Step.CARFIGHT_ARROW_POPUP_JUNCTION);
        // The drag-and-drop step is ended by the first drop itself.
        doStep(Step.CARFIGHT_DRAG_AND_DROP, () => dragCarToField(0, 12f, 0f));
        // The time-limit prompt stays hidden through the drop step.
        Assert.False(m_prompts[Step.CARFIGHT_TIME_LIMIT].activeSelf);
        doStep(Step.CARFIGHT_SURVIVE);

        // After the survive step the key reads 1 (default 0), marking the general chapter closed.
        Assert.Equal(1, PlayerPrefs.GetInt("STATE_TUTORIAL_CHAPTER_GENERAL_BLOCKED_TUTOR", 0));
    }

    [Fact]
    public void aCarBumpsAndShootsTheRivalAheadWhileItsWelderRepairsIt()
    {
        loadCarFight(1);
        // Card 1 is vehicle 2, the pickup, dropped in the rival's lane at x 0.
        dragCarToField(1, 0f, 0f);
        VehicleBehavior pickup = unit(2, TeamType.ATTACK);
        VehicleBehavior rival = unit(1, TeamType.DEFENSE);
        // Starting health: pickup 130, rival 80.
        Assert.Equal(130, health(pickup));
        Assert.Equal(80, health(rival));

        // Until the rival is destroyed: its bump and the welder change the pickup, the pickup's bump
        // and window gun the rival.
        List<int> pickupChanges = new List<int>(), rivalChanges = new List<int>();
        // rival != null uses Unity's null check, which is false once the rival object has been
        // destroyed, so the loop stops on the frame the rival dies.
        for (int i = 0; i < 600 && rival != null; i++)
        {
            int before = health(pickup), rivalBefore = health(rival);
            tick(1, 0.1f);
            pickupChanges.Add(health(pickup) - before);
            // A rival destroyed in this frame counts 0 instead of being read.
            rivalChanges.Add(rival == null ? 0 : health(rival) - rivalBefore);
        }
        Assert.True(rival == null);
        // Per-frame pickup changes are -8 from a bump, +5 from the welder, or 0; a frame with
        // both, -3, is left out.
        Assert.Equal(new[] { -8, 0, 5 }, pickupChanges.Where(d => d != -8 + 5).Distinct().OrderBy(d => d));
        // Every frame changes the rival by -13, -7 or 0.
        Assert.Equal(new[] { -13, -7, 0 }, rivalChanges.Distinct().OrderBy(d => d));
    }

    [Fact]
    public void theInstantWinEndsTheFightWithAnAttackWinOnceAndLoadsTheRoadView()
    {
        loadCarFight(1);
        GameObject instantWin = new GameObject("InstantWinButton");
        instantWin.AddComponent<InstantWinButtonController>();

        // Two clicks still give a single finish event.
        button(instantWin, instantWin, "instantWin").simulateClick();
        button(instantWin, instantWin, "instantWin").simulateClick();
        // Three 0.1 s frames let the finish run and the road view scene load.
        tick(3, 0.1f);

        Assert.Equal(CarFightModel.GameStatus.ATTACK_WIN, m_model.gameStatus);
        GameFinishEvent finish = Assert.Single(m_finished);
        Assert.Equal(GameFinishEvent.GameFinishReason.JUNCTION_DESTROYED, finish.reason);
        Assert.Equal("RivalScout", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Soft currency starts at 1000 here and a win adds 50.
        Assert.Equal(1000 + 50, player().SoftCurrency);
    }

    [Fact]
    public void whenTheSessionTimeRunsOutTheDefenseWinsAndNothingIsGained()
    {
        loadCarFight(1);
        dragCarToField(0, 12f, 0f);

        // 90 frames of 1 s use up the session time.
        tick(90, 1f);

        Assert.Equal(CarFightModel.GameStatus.DEFENSE_WIN, m_model.gameStatus);
        Assert.Equal(GameFinishEvent.GameFinishReason.TIMEIS_OUT, Assert.Single(m_finished).reason);
        Assert.Equal(1000, player().SoftCurrency);
        Assert.Equal(0, player().RankPoints);
        // Vehicle 1 keeps a victory count of 2 and is not marked broken.
        Assert.Equal(2, vehicle(1).VictoriesCount);
        Assert.Equal(0, vehicle(1).IsBroken);
    }

    [Fact]
    public void aWinSavesCurrencyCargoRankPointsVictoriesAndTheVehicleDestroyedAsBroken()
    {
        // Player and rival stand on the same route, location 1 toward 2; the rival's record is
        // saved before the scene loads.
        changePlayer(user => { user.LocationId = 1; user.DestinationId = 2; });
        User rivalUser = DBProvider.instance<I_UserDBProvider>().getUserWithId(2);
        rivalUser.LocationId = 1;
        rivalUser.DestinationId = 2;
        save(rivalUser);
        loadCarFight(2);
        // Card 0 drives into the rival at x 0, and the test waits until that car is gone.
        dragCarToField(0, 0f, 0f);
        tickUntil(() => unit(1, TeamType.ATTACK) == null);
        // Card 1 then goes to the junction's lane at x 8.
        dragCarToField(1, 8f, 0f);

        tickUntil(() => m_finished.Count > 0);

        Assert.Equal(CarFightModel.GameStatus.ATTACK_WIN, Assert.Single(m_finished).status);
        // The cargo bonus falls linearly over the 90 s session, from 5 at time 0 to none at 90. At
        // time 36 it is 3, making ammo round(2 + 3) = 5 and food round(4 + 3) = 7.
        float speedBonus = 5f * (90f - Time.time) / 90f;
        Assert.Equal(1000 + 50, player().SoftCurrency);
        Assert.Equal(10, player().RankPoints);
        Assert.Equal(Mathf.RoundToInt(20 * 0.1f + speedBonus), UserDBHelper.getResourceValue(ResourceType.AMMO));
        Assert.Equal(Mathf.RoundToInt(20 * 0.2f + speedBonus), UserDBHelper.getResourceValue(ResourceType.FOOD));
        Assert.Equal(new[] { 3, 2 }, new[] { vehicle(1).VictoriesCount, vehicle(2).VictoriesCount });
        // Crew counts after the win: 3 for crew 1, 1 for crew 2.
        Assert.Equal(new[] { 3, 1 }, new[] { crew(1).VictoriesCount, crew(2).VictoriesCount });
        // Vehicle 1, lost in the fight, is marked broken with recovery ending 29 to 30 minutes
        // from now; vehicle 2 is not.
        Assert.Equal(1, vehicle(1).IsBroken);
        Assert.InRange(DateTime.FromBinary(vehicle(1).RecoverFinishTime), DateTime.Now.AddMinutes(29), DateTime.Now.AddMinutes(30));
        Assert.Equal(0, vehicle(2).IsBroken);
    }
}
