using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The CarFight scene: its model, unit creator, field and fire zone, with the vehicle, gun and crew
/// prefabs the PrefabsHolder asset references (scripts only, no art).
/// </summary>
public class CarFightTests : GameTest
{
    private readonly CarFightModel m_model;
    private readonly UnitCreator m_creator;
    private readonly List<GameEvent> m_raised = new List<GameEvent>();

    public CarFightTests()
    {
        m_model = new GameObject("CarFightModel").AddComponent<CarFightModel>();
        holdPrefabs();
        m_creator = new GameObject("UnitCreator").AddComponent<UnitCreator>();
        EventManager.Instance.AddListener<VehicleMovedBackToHandEvent>(m_raised.Add);
        EventManager.Instance.AddListener<VehicleHPRestoreEvent>(m_raised.Add);
        EventManager.Instance.AddListener<JunctionDestroyedEvent>(m_raised.Add);
    }

    /// <summary>
    /// Builds the prefabs (kept under an inactive object, as assets are not in the scene) and puts
    /// them where the loaded PrefabsHolder asset references them: every body, gun 2 (the window
    /// gun) and crews 1 and 2. The other guns have no prefab.
    /// </summary>
    private static void holdPrefabs()
    {
        GameObject assets = inactive("Assets");

        GameObject vehicle = child(assets, "Vehicle");
        GameObject bumper = child(vehicle, "Bumper");
        bumper.AddComponent<BoxCollider2D>().isTrigger = true;
        VehicleCollisionListener listener = bumper.AddComponent<VehicleCollisionListener>();
        add<SpeedEffectReceiver>(vehicle, "Effects");
        GameObject gunSlot = child(vehicle, "GunSlot");
        WindowGunSlot slot = gunSlot.AddComponent<WindowGunSlot>();
        slot.handLeftSlot = child(gunSlot, "HandLeft");
        slot.handLeftSlot.transform.localPosition = new Vector3(-0.5f, 0f);
        slot.handRightSlot = child(gunSlot, "HandRight");
        slot.handRightSlot.transform.localPosition = new Vector3(0.5f, 0f);
        set(vehicle.AddComponent<VehicleBehavior>(), "m_vehicleCollisionListener", listener);
        set(vehicle.AddComponent<VehicleCollisionResolver>(), "m_vehicleCollisionListener", listener);
        vehicle.AddComponent<TeamMarker>();
        set(vehicle.AddComponent<GunController>(), "m_gunSlot", gunSlot);
        vehicle.AddComponent<EffectManager>();

        GameObject handGun = child(assets, "HandGun");
        handGun.AddComponent<Animator>();
        GameObject windowGun = child(assets, "WindowGun");
        windowGun.AddComponent<GunBehaviour>();
        set(windowGun.AddComponent<WindowGunVisualization>(), "m_gunPrefab", handGun);

        GameObject flamer = child(assets, "Flamer");
        flamer.AddComponent<GunBehaviour>();
        GameObject welder = child(assets, "Welder");
        welder.AddComponent<WelderBehaviour>();

        PrefabsHolder holder = Resources.Load("PrefabsHolder") as PrefabsHolder;
        for (int bodyId = 1; bodyId <= 3; bodyId++)
        {
            holder.getUnit(bodyId).bodyPrefab = vehicle;
        }
        holder.getGun(2).gunPrefab = windowGun;
        holder.getCrew(1).prefab = flamer;
        holder.getCrew(2).prefab = welder;
    }

    private VehicleBehavior launched(int vehicleId, float fromY, float slowDownY, TeamType team = TeamType.ATTACK)
    {
        VehicleBehavior vehicle = m_creator.createUnitFromDB(0, vehicleId, team).GetComponent<VehicleBehavior>();
        vehicle.boostStartEvent += () => { };
        vehicle.launch(new Vector3(0f, slowDownY), new Vector3(0f, fromY));
        return vehicle;
    }

    private static GameObject bumper(VehicleBehavior vehicle)
    {
        return vehicle.vehicleCollisionListener.gameObject;
    }

    /// <summary>The engine's trigger messages to both bumpers.</summary>
    private static void triggers(string message, VehicleBehavior a, VehicleBehavior b)
    {
        bumper(a).SendMessage(message, bumper(b).GetComponent<Collider2D>());
        bumper(b).SendMessage(message, bumper(a).GetComponent<Collider2D>());
    }

    private static void setSpeedEffect(VehicleBehavior vehicle, float factor)
    {
        set(vehicle.GetComponentInChildren<SpeedEffectReceiver>(), "m_speedFactor", factor);
    }

    [Fact]
    public void unitCreatorBuildsThePlayersVehicleAndCrewFromTheGarageData()
    {
        GameObject pickup = m_creator.createUnitFromDB(0, 2, TeamType.DEFENSE);

        VehicleBehavior vehicle = pickup.GetComponent<VehicleBehavior>();
        Assert.Equal(2, vehicle.vehicleId);
        Assert.Equal(2, vehicle.vehicleLevel);
        Assert.Equal(1f, vehicle.speed);
        Assert.Equal(2f, vehicle.maxSpeed);
        Assert.Equal(13, vehicle.bumpDamage);
        Assert.Equal(2f, vehicle.bumpCooldown);
        Assert.Equal(130, pickup.GetComponent<HealthController>().maxHealth);
        Assert.Equal(130, pickup.GetComponent<HealthController>().health);
        Assert.Equal(TeamType.DEFENSE, pickup.GetComponent<TeamMarker>().teamType);
        Assert.Equal("VehicleBHT", pickup.GetComponent<Brainiac.AIAgent>().behaviourTree.name);
        Assert.NotNull(pickup.GetComponent<BHTBasicContext>());
        Assert.NotNull(pickup.GetComponent<BHTVehicleObserver>());
        GunBehaviour gun = pickup.GetComponentInChildren<GunBehaviour>();
        Assert.Equal("GunSlot", gun.transform.parent.name);
        Assert.Equal(7, gun.shootingSetting.Damage);
        Assert.Equal(1f, gun.firePeriod);
        Assert.Equal(130, gun.unitParamCalculator.getHealthForLevel(2));

        GameObject flamer = m_creator.createCrewFromDB(0, 1);
        GunBehaviour flamerGun = flamer.GetComponent<GunBehaviour>();
        Assert.Equal(1.2f, flamerGun.firePeriod);
        Assert.Equal(6, flamerGun.shootingSetting.Damage);
        Assert.Equal(6, flamerGun.unitParamCalculator.getDMGForLevel(1));
        Assert.Null(flamer.GetComponent<WelderBehaviour>());

        WelderBehaviour welder = m_creator.createCrewFromDB(0, 2).GetComponent<WelderBehaviour>();
        Assert.Equal(5, welder.repairHpValue);
        Assert.Equal(2f, welder.repairRate);
    }

    [Fact]
    public void aLaunchedVehicleBoostsToItsLineThenDrivesAtItsSpeedCutByASpeedEffectWhileTheFieldScrolls()
    {
        GameObject field = new GameObject("Field");
        tk2dUILayout tile = field.AddComponent<tk2dUILayout>();
        tile.bMin = new Vector3(0f, -10f);
        tile.bMax = new Vector3(0f, 10f);
        field.AddComponent<BGScroller>().tile = tile;
        VehicleBehavior vehicle = launched(2, 0f, 2f);
        int slowDowns = 0;
        vehicle.slowDown += () => slowDowns++;
        GunBehaviour gun = vehicle.GetComponentInChildren<GunBehaviour>();
        Assert.False(gun.enabled);

        tick(4, 0.25f);

        Assert.Equal(2f, vehicle.transform.position.y);
        Assert.Equal(1, slowDowns);
        Assert.True(gun.enabled);
        tick(1, 0.25f);
        Assert.Equal(2.25f, vehicle.transform.position.y);
        setSpeedEffect(vehicle, 0.5f);
        tick(1, 0.25f);
        Assert.Equal(2.375f, vehicle.transform.position.y);
        Assert.Equal(1, slowDowns);
        Assert.Equal(3f, field.transform.position.y, 4);
        tick(14, 0.25f);
        Assert.Equal(0f, field.transform.position.y, 4);
    }

    [Fact]
    public void defenseVehiclesNeverBoostAndAFinishedFightStopsEveryVehicle()
    {
        VehicleBehavior defender = launched(2, 0f, 5f, TeamType.DEFENSE);
        VehicleBehavior attacker = launched(1, 0f, 5f);

        tick(1, 0.25f);

        Assert.Equal(0.25f, defender.transform.position.y);
        Assert.Equal(0.6f, attacker.transform.position.y, 4);
        m_model.gameStatus = CarFightModel.GameStatus.ATTACK_WIN;
        tick(3, 0.25f);
        Assert.Equal(0.25f, defender.transform.position.y);
        Assert.Equal(0f, attacker.getCurrentSpeed());
    }

    [Fact]
    public void aVehicleThatBumpsTheOneAheadFollowsAtItsSpeedUntilTheyPart()
    {
        VehicleBehavior leader = launched(3, 1f, 10f);
        VehicleBehavior follower = launched(2, 0f, 10f);
        Assert.Equal(2f, follower.getCurrentSpeed());

        triggers("OnTriggerEnter2D", follower, leader);

        Assert.True(leader.isSlowDown);
        Assert.Equal(0.8f, leader.getCurrentSpeed());
        Assert.Equal(0.8f, follower.getCurrentSpeed());
        tick(1, 0.25f);
        Assert.Equal(1.2f, leader.transform.position.y, 4);
        Assert.Equal(0.2f, follower.transform.position.y, 4);
        setSpeedEffect(leader, 0.5f);
        Assert.Equal(0.4f, follower.getCurrentSpeed());

        triggers("OnTriggerExit2D", follower, leader);

        Assert.Equal(1f, follower.getCurrentSpeed());
        Assert.Equal(0.4f, leader.getCurrentSpeed());
    }

    [Theory]
    [InlineData(50, 89, 39)]
    [InlineData(0, 0, -1)]
    public void aVehicleLeavingTheFireZoneGoesBackToHandWithItsHealthRestored(int health, int restoredHealth, int restoreEventHp)
    {
        GameObject fireZone = new GameObject("FireZone");
        fireZone.tag = "FireZone";
        BoxCollider2D zone = fireZone.AddComponent<BoxCollider2D>();
        VehicleBehavior vehicle = launched(2, 0f, 0.5f);
        vehicle.unitId = 7;
        HealthController healthController = vehicle.GetComponent<HealthController>();
        healthController.health = health;
        setSpeedEffect(vehicle, 0.5f);
        tick(2, 0.25f);
        GunBehaviour gun = vehicle.GetComponentInChildren<GunBehaviour>();
        Assert.True(gun.enabled);
        int healthWhenBackInHand = -1;
        EventManager.Instance.AddListener<VehicleMovedBackToHandEvent>(e => healthWhenBackInHand = healthController.health);

        bumper(vehicle).SendMessage("OnTriggerExit2D", zone);

        Assert.Equal(7, Assert.IsType<VehicleMovedBackToHandEvent>(m_raised[0]).unitId);
        Assert.Equal(health, healthWhenBackInHand);
        Assert.Equal(restoredHealth, healthController.health);
        if (restoreEventHp < 0)
        {
            Assert.Single(m_raised);
        }
        else
        {
            VehicleHPRestoreEvent restore = Assert.IsType<VehicleHPRestoreEvent>(m_raised[1]);
            Assert.Equal(7, restore.unitId);
            Assert.Equal(restoreEventHp, restore.hp);
        }
        Assert.False(vehicle.gameObject.activeSelf);
        Assert.Equal(1000f, vehicle.transform.position.y);
        Assert.False(gun.enabled);
        Assert.Equal(1f, vehicle.GetComponentInChildren<SpeedEffectReceiver>(true).getSpeedFactor());
    }

    [Fact]
    public void theWindowGunMountsOnTheSlotHandsFiresTowardATargetAndHides()
    {
        GameObject unit = m_creator.createUnitFromDB(0, 2, TeamType.ATTACK);
        WindowGunSlot slot = unit.GetComponentInChildren<WindowGunSlot>();
        GameObject leftGun = slot.handLeftSlot.GetComponentInChildren<Animator>(true).gameObject;
        GameObject rightGun = slot.handRightSlot.GetComponentInChildren<Animator>(true).gameObject;
        Assert.False(leftGun.activeSelf);
        Assert.False(rightGun.activeSelf);
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(-3.5f, 4f);
        BulletBehaviour bullet = new GameObject("Bullet").AddComponent<BulletBehaviour>();

        unit.GetComponentInChildren<WindowGunVisualization>().fire(target.AddComponent<BulletDamageReceiver>(), bullet);

        Assert.True(leftGun.activeSelf);
        Assert.False(rightGun.activeSelf);
        Assert.Equal(new Vector3(-0.5f, 0f), bullet.transform.position);
        Assert.Equal(-0.6f, bullet.dir.x, 4);
        Assert.Equal(0.8f, bullet.dir.y, 4);
        tick(1, 0.1f);
        Assert.Equal(36.87f, leftGun.transform.eulerAngles.z, 1);
        Assert.Equal(-1.1f, bullet.transform.position.x, 4);
        Assert.Equal(0.8f, bullet.transform.position.y, 4);
        tick(2, 1f);
        Assert.True(leftGun.activeSelf);
        tick(1, 1f);
        Assert.False(leftGun.activeSelf);

        target.transform.position = new Vector3(2f, -1f);
        unit.GetComponentInChildren<WindowGunVisualization>().fire(target.GetComponent<BulletDamageReceiver>(), bullet);
        Assert.True(rightGun.activeSelf);
        unit.GetComponent<GunController>().disableGun();
        Assert.False(rightGun.activeSelf);
        Assert.False(leftGun.activeSelf);
    }

    [Fact]
    public void aVehicleWhoseGunHasNoPrefabIsBuiltWithoutAGunAndStillDrives()
    {
        VehicleBehavior buggy = launched(1, 0f, 0.5f);

        tick(2, 0.25f);

        Assert.Null(buggy.GetComponentInChildren<GunBehaviour>());
        Assert.True(buggy.isSlowDown);
        Assert.Equal(80, buggy.GetComponent<HealthController>().health);
    }

    [Fact]
    public void theInstantWinButtonReportsJunctionZeroDestroyed()
    {
        GameObject instantWin = new GameObject("InstantWinButton");
        instantWin.AddComponent<InstantWinButtonController>();

        button(instantWin, instantWin, "instantWin").simulateClick();

        Assert.Equal(0, Assert.IsType<JunctionDestroyedEvent>(Assert.Single(m_raised)).junctionId);
    }
}
