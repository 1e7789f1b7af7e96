/*
 * Unit tests on the seed data for the garage queries, the upgrade checks, the level-based stat
 * calculation, the stats and settings under a comma-decimal culture, and the repair and upgrade
 * timers. Each test edits records through the base class helpers and saves them. It then reads
 * them back through GarageDBHelper, UnitParametersCalculator, ConfigDBHelper or a UnitStateHelper
 * component. The timer tests wire the helper's callbacks into a list of text reports, so both the
 * order and the number of callbacks can be asserted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using FilterType = GarageFilter.FilterType;

/// <summary>
/// Garage data, unit stats and unit timers on the seed data: the player owns Scout Buggy (1),
/// Pickup (2) and Hauler (3), all of tier 0, and the crews Flamer (1), Welder (2) and Shocker (3,
/// at the top level 5).
/// </summary>
public class UnitTests : GameTest
{
    /// <summary>
    /// Reduces the helper's open vehicle records to their basic ids so whole lists can be compared
    /// with Assert.Equal; order counts, so the expected arrays follow the helper's order.
    /// </summary>
    private static int[] openVehicles(FilterType filter)
    {
        return GarageDBHelper.getOpenVehiclesData(0, filter).Select(v => v.BasicVehicleId).ToArray();
    }

    private static int[] lockedVehicles(FilterType filter)
    {
        return GarageDBHelper.getLockedVehiclesData(0, filter).Select(v => v.BasicVehicleId).ToArray();
    }

    [Fact]
    public void theGarageListsOpenAndLockedVehiclesUnderEachFilterAndOpenAndLockedCrews()
    {
        // Each filter keeps one of the three open vehicles: LITE the Scout Buggy, MEDIUM the
        // Pickup and HEAVY the Hauler; the locked vehicles 4 to 6 split the same way.
        Assert.Equal(new[] { 1, 2, 3 }, openVehicles(FilterType.NONE));
        Assert.Equal(new[] { 1 }, openVehicles(FilterType.LITE));
        Assert.Equal(new[] { 2 }, openVehicles(FilterType.MEDIUM));
        Assert.Equal(new[] { 3 }, openVehicles(FilterType.HEAVY));
        Assert.Equal(new[] { 4, 5, 6 }, lockedVehicles(FilterType.NONE));
        Assert.Equal(new[] { 4 }, lockedVehicles(FilterType.LITE));
        Assert.Equal(new[] { 5 }, lockedVehicles(FilterType.MEDIUM));
        Assert.Equal(new[] { 6 }, lockedVehicles(FilterType.HEAVY));
        VehicleUnion scout = GarageDBHelper.getOpenVehiclesData(0, FilterType.LITE).Single();
        // Comparing a tuple checks name, health, damage and fire period in one assertion and shows
        // all four values on a failure.
        Assert.Equal(("Scout Buggy", 80f, 10, 0.5f), (scout.Name, scout.Health, scout.ShootingSettings.Damage, scout.FirePeriod));

        Assert.Equal(new[] { "Flamer", "Welder", "Shocker" }, GarageDBHelper.getOpenCrewData(0).Select(c => c.Name));
        Assert.Equal(new[] { 4, 5 }, GarageDBHelper.getLockedCrewData(0).Select(c => c.BasicCrewId));
    }

    [Fact]
    public void aVehicleOrACrewCanBeUpgradedWhenItHasWhatItsNextLevelNeeds()
    {
        // Level 2 of tier 0 needs 2 BOLT_1, 1 SPRING_1, 1 victory and 100 soft currency.
        Assert.True(GarageDBHelper.isVehicleUpgradeAvalible(0, 1));
        // Pickup (level 2) has 1 victory of the 2 that level 3 needs, Hauler none.
        Assert.False(GarageDBHelper.isVehicleUpgradeAvalible(0, 2));
        Assert.False(GarageDBHelper.isVehicleUpgradeAvalible(0, 3));
        // Of the three crews only the Flamer can be upgraded.
        Assert.True(GarageDBHelper.isCrewUpgradeAvalible(0, 1));
        Assert.False(GarageDBHelper.isCrewUpgradeAvalible(0, 2));
        Assert.False(GarageDBHelper.isCrewUpgradeAvalible(0, 3));
    }

    [Theory]
    [InlineData("bolts")]
    [InlineData("springs")]
    [InlineData("coins")]
    [InlineData("upgrading")]
    [InlineData("upgraded")]
    [InlineData("topLevel")]
    public void aVehicleThatLacksSomethingIsInUpgradeOrIsAtTheTopLevelCannotBeUpgraded(string lack)
    {
        Vehicle scout = vehicle(1);
        // Each case removes a single condition from the Scout Buggy, which passes the check in the
        // test above, so a false result comes from that case alone.
        switch (lack)
        {
            case "bolts": PartsDBHelper.spendPart(0, 1, 5); break;
            case "springs": PartsDBHelper.spendPart(0, 4, 3); break;
            // 99 soft currency is one short of the 100 the next level needs.
            case "coins": changePlayer(user => user.SoftCurrency = 99); break;
            // Finish times are stored as DateTime.ToBinary values; a finish time in the future
            // means an upgrade is in progress.
            case "upgrading": scout.UpgradeFinishTime = DateTime.Now.AddMinutes(5).ToBinary(); break;
            case "upgraded": scout.IsUpgraded = 1; break;
            case "topLevel": scout.Level = 9; break;
        }
        // Saved before the check, because the helper is given only ids and reads the stored record
        // rather than this object.
        save(scout);

        Assert.False(GarageDBHelper.isVehicleUpgradeAvalible(0, 1));
    }

    [Fact]
    public void aVehiclesStatsGrowFromItsBaseByItsLevelModifiers()
    {
        UnitParametersCalculator scout = new UnitParametersCalculator(GarageDBHelper.getVehicleData(0, 1));
        int[] stats(int level) => new[] { scout.getHealthForLevel(level), scout.getDMGForLevel(level), scout.getBumpDamageForLevel(level), scout.getDPSForLevel(level) };

        // Each array holds health, damage, bump damage and DPS. The DPS matches damage divided by
        // the 0.5 fire period: 10 / 0.5 = 20 at level 1, 12 / 0.5 = 24 at level 3 and 28 / 0.5 =
        // 56 at level 9.
        Assert.Equal(new[] { 80, 10, 8, 20 }, stats(1));
        Assert.Equal(new[] { 100, 12, 10, 24 }, stats(3));
        Assert.Equal(new[] { 220, 28, 23, 56 }, stats(9));
        // The Scout Buggy has no burn effect, so its burn DPS stays 0 even at level 9.
        Assert.Equal(0, scout.getBurnEffectDPSForLevel(9));

        // The Pickup's flamethrower burns 3 per impact over 4 impacts.
        UnitParametersCalculator pickup = new UnitParametersCalculator(GarageDBHelper.getVehicleData(0, 2));
        // At level 3 the burn grows to 4 per impact over 5 impacts, and the burn DPS of 20 equals
        // 4 × 5.
        Assert.Equal(new[] { 4, 5, 20 }, new[] { pickup.getBurnEffectDmgForLevel(3), pickup.getBurnEffectImpactForLevel(3), pickup.getBurnEffectDPSForLevel(3) });
        UnitParametersCalculator hauler = new UnitParametersCalculator(GarageDBHelper.getVehicleData(0, 3));
        Assert.Equal(new[] { 15, 16 }, new[] { hauler.getExplosiveEffectDMGForLevel(1), hauler.getExplosiveEffectDMGForLevel(3) });
        // Vehicles 4 and 5 are locked, so their calculators are built from basic data; effect
        // times are float parameters looked up by key.
        UnitParametersCalculator raider = new UnitParametersCalculator(GarageDBHelper.getVehicleBasicData(4));
        Assert.Equal(2.5f, raider.getParamForLevel(5, "STUN_EFFECT_TIME"));
        UnitParametersCalculator gunner = new UnitParametersCalculator(GarageDBHelper.getVehicleBasicData(5));
        Assert.Equal(3.5f, gunner.getParamForLevel(3, "SLOW_EFFECT_TIME"));
    }

    [Fact]
    public void aCrewsStatsGrowByItsLevelModifiersAndItHasNoHitPointsOfItsOwn()
    {
        UnitParametersCalculator flamer = new UnitParametersCalculator(GarageDBHelper.getCrewData(0, 1));
        Assert.Equal(new[] { 6, 5, 0 }, new[] { flamer.getDMGForLevel(1), flamer.getDPSForLevel(1), flamer.getHealthForLevel(1) });
        Assert.Equal(new[] { 12, 10, 36 }, new[] { flamer.getDMGForLevel(5), flamer.getDPSForLevel(5), flamer.getBurnEffectDPSForLevel(5) });

        UnitParametersCalculator welder = new UnitParametersCalculator(GarageDBHelper.getCrewData(0, 2));
        Assert.Equal(new[] { 5, 11, 0 }, new[] { welder.getHealInTimeValueForLevel(1), welder.getHealInTimeValueForLevel(5), welder.getDPSForLevel(5) });
    }

    [Fact]
    public void onADeviceThatWritesDecimalsWithACommaTheStatsAndSettingsKeepTheirShippedValues()
    {
        // The current culture is kept and restored in finally, so a failing assertion cannot leave
        // German number formatting in place for later tests.
        CultureInfo shipped = CultureInfo.CurrentCulture;
        // Under de-DE the comma is the decimal separator and the dot a group separator, so a value
        // like 0.5 read as text with this culture would not come back as one half.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            UnitParametersCalculator pickup = new UnitParametersCalculator(GarageDBHelper.getVehicleData(0, 2));
            UnitParametersCalculator flamer = new UnitParametersCalculator(GarageDBHelper.getCrewData(0, 1));
            // These are the same values the tests above get under the default culture: burn damage
            // 4 for the Pickup at level 3 and burn DPS 36 for the Flamer at level 5.
            Assert.Equal(new[] { 4, 36 }, new[] { pickup.getBurnEffectDmgForLevel(3), flamer.getBurnEffectDPSForLevel(5) });
            Assert.Equal(0.5f, ConfigDBHelper.Defense_BaseWinChance);
            Assert.Equal(new[] { 0.1f, 0.2f, 0.3f }, ConfigDBHelper.CarFight_ResourcePerWagon);
        }
        finally
        {
            CultureInfo.CurrentCulture = shipped;
        }
    }

    /// <summary>
    /// Creates the helper on a new GameObject and replaces all six callbacks with ones that append
    /// a text report, so tests can assert which callbacks ran and in what order.
    /// </summary>
    private static UnitStateHelper stateHelper(List<string> reports)
    {
        UnitStateHelper helper = new GameObject("Garage").AddComponent<UnitStateHelper>();
        helper.onVehicleRecoverTimeUpdate = (id, left) => reports.Add("repairing " + id);
        helper.onVehicleRecoverFinished = id => reports.Add("repaired " + id);
        helper.onVehicleUpgradeTimeUpdate = (id, left) => reports.Add("upgrading " + id);
        helper.onVehicleUpgradeFinished = id => reports.Add("upgraded " + id);
        helper.onCrewUpgradeTimeUpdate = (id, left) => reports.Add("crew upgrading " + id);
        helper.onCrewUpgradeFinished = id => reports.Add("crew upgraded " + id);
        return helper;
    }

    [Fact]
    public void theForceUpdatesFinishDueRepairsAndUpgradesAndSaveThem()
    {
        // Vehicle 1 gets a repair that is already due and vehicle 3 one that is not; the Pickup
        // and the Flamer get upgrade times in the past.
        breakVehicle(1, -1);
        Vehicle pickup = vehicle(2);
        pickup.UpgradeFinishTime = DateTime.Now.AddSeconds(-1).ToBinary();
        save(pickup);
        breakVehicle(3, 60);
        Crew flamer = crew(1);
        flamer.UpgradeFinishTime = DateTime.Now.AddMinutes(-3).ToBinary();
        save(flamer);
        List<string> reports = new List<string>();
        UnitStateHelper helper = stateHelper(reports);

        // The force updates report finishes only: vehicle 3, still under repair, adds no report.
        helper.forceUpdateVehicleDamagedState();
        helper.forceUpdateVehicleUpgradeState();
        helper.forceUpdateCrewUpgradeState();

        // Reports follow the call order above: repair, then vehicle upgrade, then crew upgrade.
        Assert.Equal(new[] { "repaired 1", "upgraded 2", "crew upgraded 1" }, reports);
        // A finished repair clears the broken flag and zeroes its finish time, while a finished
        // upgrade sets IsUpgraded and zeroes its own time.
        Assert.Equal((0, 0L), (vehicle(1).IsBroken, vehicle(1).RecoverFinishTime));
        Assert.Equal((1, 0L), (vehicle(2).IsUpgraded, vehicle(2).UpgradeFinishTime));
        Assert.Equal(1, vehicle(3).IsBroken);
        Assert.Equal((1, 0L), (crew(1).IsUpgraded, crew(1).UpgradeFinishTime));
    }

    [Fact]
    public void thePollingRoutineReportsTheTimeLeftAndThenTheFinishAsThePlayerLoopTicks()
    {
        breakVehicle(1, 0.005);
        Vehicle pickup = vehicle(2);
        pickup.UpgradeFinishTime = DateTime.Now.AddHours(1).ToBinary();
        save(pickup);
        Crew welder = crew(2);
        welder.UpgradeFinishTime = DateTime.Now.AddMinutes(30).ToBinary();
        save(welder);
        List<string> reports = new List<string>();
        UnitStateHelper helper = stateHelper(reports);
        TimeSpan upgradeLeft = TimeSpan.Zero;
        // Replaces the report callback for vehicle upgrades so the time left can be checked
        // instead, which is why no vehicle upgrade report appears below.
        helper.onVehicleUpgradeTimeUpdate = (id, left) => upgradeLeft = left;

        helper.setup();
        tick(2);

        // One pass reports each running timer once, the repair and the crew upgrade, while the
        // vehicle upgrade's time goes to upgradeLeft.
        Assert.Equal(new[] { "repairing 1", "crew upgrading 2" }, reports);
        // An upgrade set to finish in an hour, checked moments later, has between 59 and 60
        // minutes left.
        Assert.InRange(upgradeLeft, TimeSpan.FromMinutes(59), TimeSpan.FromHours(1));
        Assert.True(helper.isHaveDamagedVehicle());

        // The sleep outlasts the short repair time set at the start, so the next pass finishes the
        // repair.
        Thread.Sleep(350);
        reports.Clear();
        tick(2);
        tick(2);

        // Across two passes the repair finish is reported once, in the first, while the crew
        // upgrade reports its time left in each pass.
        Assert.Equal(new[] { "repaired 1", "crew upgrading 2", "crew upgrading 2" }, reports);
        Assert.False(helper.isHaveDamagedVehicle());
    }
}
