/*
 * xUnit tests for the Garage screen: each test seeds vehicles, parts and currency through the
 * helpers, calls openGarage to build and start the scene, then clicks and runs frames and asserts
 * on what is shown and on stored player and vehicle values. The constructor marks the tutorial as
 * ended, and one test turns it back on. The expected numbers imply a player starting with 1000
 * coins and 50 gems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : GarageScene
{
    /// <summary>
    /// Expected full list: the open vehicles, the "|" text row, then the locked ones.
    /// </summary>
    private static readonly string[] allVehicles = { "Scout Buggy", "Pickup", "Hauler", "|", "Raider (locked)", "Gunner (locked)", "Juggernaut (locked)" };

    private GarageController m_garage;
    private GameObject m_garageIcon;
    /// <summary>
    /// Filled anew by each openGarage, one filter per class.
    /// </summary>
    private readonly Dictionary<GarageFilter.FilterType, GarageFilter> m_filters = new Dictionary<GarageFilter.FilterType, GarageFilter>();

    public GarageTests()
    {
        // With the tutorial ended, finishing an upgrade keeps the info popup open; the tutorial
        // test sets this to 0 and expects the popup to close.
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 1);
    }

    [Fact]
    public void theGarageListsTheOpenVehiclesThenTheLockedOnesAndAFilterShowsOnlyItsClass()
    {
        openGarage();

        Assert.Equal("UNLOCKED 3/6", m_unlockedTip.text);
        Assert.Equal(allVehicles, listed());
        Assert.True(active(cell("Pickup"), "InConvoy"));
        Assert.False(active(cell("Hauler"), "InConvoy"));

        // Choosing LITE after HEAVY switches classes and turns HEAVY's state off; clicking LITE
        // again clears the filter and restores the full list.
        click(m_filters[GarageFilter.FilterType.HEAVY]);
        Assert.Equal(new[] { "Hauler", "|", "Juggernaut (locked)" }, listed());

        click(m_filters[GarageFilter.FilterType.LITE]);
        Assert.Equal(new[] { "Scout Buggy", "|", "Raider (locked)" }, listed());
        Assert.False(m_filters[GarageFilter.FilterType.HEAVY].state);

        click(m_filters[GarageFilter.FilterType.LITE]);
        Assert.Equal(allVehicles, listed());
        Assert.Equal("UNLOCKED 3/6", m_unlockedTip.text);
    }

    [Fact]
    public void tappingAVehicleOpensItsInfoWithStatsTheirNextLevelGainsAndTheRequirementPlates()
    {
        // Vehicle 2 is the Pickup; giving it 2 victories makes its second plate read "2/2".
        Vehicle pickup = vehicle(2);
        pickup.VictoriesCount = 2;
        save(pickup);
        openGarage();

        VehicleInfoController info = openInfo("Pickup");

        // Scrolling is blocked while the popup is open and re-enabled when it closes.
        Assert.False(m_scrollItem.enabled);
        Assert.Equal("Pickup", text(info, "TierPlate/Name"));
        Assert.Equal("2", text(info, "TierPlate/Level"));
        Assert.Equal("COMMON", text(info, "TierPlate/Rarity"));
        Assert.Equal("A farm pickup whose flamethrower sets targets on fire. ", text(info, "Description"));
        Assert.Equal(new[] { "HP 130 +10", "BUMP FORCE 13 +1", "DAMAGE 7 +1", "DPS 7 +1", "RANGE 3", "BURN 14 +6" }, stats(info));
        Assert.Equal(new[] { "6/2", "2/2", "3/1" }, plates(info));
        Assert.Equal("200", text(info, "Requirements/Cost"));

        click(info, "BackButton");

        // A destroyed Unity object compares equal to null, so this checks that Back destroyed the
        // popup.
        Assert.True(info == null);
        Assert.True(m_scrollItem.enabled);
    }

    [Fact]
    public void upgradingSpendsTheRequirementsStartsTheTimerAndFinishingRaisesTheLevelAndStats()
    {
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");

        Assert.True(click(info, "UpgradeButton"));
        tick(3);

        // 1000 coins less the 100 the upgrade costs leaves 900, and the victories used reset to 0.
        Assert.Equal(900, player().SoftCurrency);
        Assert.Equal(4, partQty(1));
        Assert.Equal(2, partQty(4));
        Assert.Equal(0, vehicle(1).VictoriesCount);
        Assert.True(active(info, "SkipButton"));
        Assert.False(active(info, "UpgradeButton"));
        // One second into a one-minute timer, shown both on the popup and on the cell.
        Assert.Equal("00:59", text(info, "SkipButton/Timer"));
        Assert.Equal("00:59", text(cell("Scout Buggy"), "Timer"));

        // A minute later the timer has ended.
        Vehicle buggy = vehicle(1);
        // Moves the stored finish time one second into the past, then reopens the popup so it
        // reads the saved state.
        buggy.UpgradeFinishTime = DateTime.Now.AddSeconds(-1).ToBinary();
        save(buggy);
        click(info, "BackButton");
        info = openInfo("Scout Buggy");
        tick(3);
        Assert.True(active(info, "FinishButton"));

        click(info, "FinishButton");

        Assert.Equal(2, vehicle(1).Level);
        Assert.Equal(20, player().XP);
        Assert.Equal("2", text(info, "TierPlate/Level"));
        Assert.Equal(new[] { "HP 90", "BUMP FORCE 9", "DAMAGE 11", "DPS 22", "RANGE 4" }, stats(info));
        Assert.Equal("Level 2", text(cell("Scout Buggy"), "Level"));
    }

    [Fact]
    public void skippingPaysTheHardCurrencyPriceShownAndFinishesTheUpgradeAtOnce()
    {
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        tick(3);
        Assert.Equal("1", text(info, "SkipButton/Cost"));

        click(info, "SkipButton");

        // The skip price shown is 1 gem, so 50 gems become 49.
        Assert.Equal(49, player().HardCurrency);
        Assert.Equal(1, vehicle(1).IsUpgraded);
        Assert.Equal(0L, vehicle(1).UpgradeFinishTime);
        Assert.True(active(info, "FinishButton"));
        Assert.False(active(info, "SkipButton"));
    }

    [Fact]
    public void withoutTheVictoriesTheUpgradeButtonIsDisabledAndShortOfCoinsItSpendsNothing()
    {
        openGarage();
        VehicleInfoController hauler = openInfo("Hauler");

        // The Hauler has 0 of the 1 victory needed, so its upgrade click is refused.
        Assert.Equal(new[] { "6/2", "0/1", "3/1" }, plates(hauler));
        Assert.False(click(hauler, "UpgradeButton"));
        click(hauler, "BackButton");

        // Leaves 50 coins, below the cost, so the cost text turns red; the click is accepted but
        // spends nothing and starts no timer.
        UserDBHelper.trySpendPlayerSoftCorrency(950);
        VehicleInfoController buggy = openInfo("Scout Buggy");

        Assert.Equal(Color.red, buggy.transform.Find("Requirements/Cost").GetComponent<tk2dTextMesh>().color);
        Assert.True(click(buggy, "UpgradeButton"));
        Assert.Equal(50, player().SoftCurrency);
        Assert.Equal(0L, vehicle(1).UpgradeFinishTime);
        Assert.True(active(buggy, "UpgradeButton"));
    }

    [Fact]
    public void finishingTheLastUpgradeLeavesTheUpgradeButtonUnusable()
    {
        // A level 8 vehicle already upgraded, with parts and 1000 extra coins added; finishing
        // makes it level 9, after which the upgrade is refused and the coins stay at 2000.
        Vehicle buggy = vehicle(1);
        buggy.Level = 8;
        buggy.IsUpgraded = 1;
        buggy.VictoriesCount = 8;
        save(buggy);
        PartsDBHelper.addParts(0, 3, 5);
        PartsDBHelper.addParts(0, 6, 4);
        UserDBHelper.addSoftCurrency(1000);
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");

        click(info, "FinishButton");

        Assert.Equal("9", text(info, "TierPlate/Level"));
        Assert.False(click(info, "UpgradeButton"));
        Assert.Equal((9, 0L, 2000), (vehicle(1).Level, vehicle(1).UpgradeFinishTime, player().SoftCurrency));
    }

    [Fact]
    public void duringTheTutorialFinishingAnUpgradeClosesTheInfoPopup()
    {
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 0);
        openGarage();
        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        tick(3);
        click(info, "SkipButton");

        click(info, "FinishButton");

        Assert.True(info == null);
        Assert.Equal(2, vehicle(1).Level);
    }

    [Theory]
    [InlineData(1, "Scout Buggy", 10, "09:59", false, "30", 970, 50)]
    [InlineData(4, "Raider", 35, "34:59", true, "3", 1000, 47)]
    public void aBrokenVehicleShowsItsRepairCountdownAndSkippingPaysThePriceAndRepairsIt(int id, string name, int minutesLeft, string countdown, bool inGems, string price, int soft, int hard)
    {
        // The Raider is unlocked first; the Scout Buggy is the player's already.
        MapDBHelper.createNewVehicleOfType(id);
        breakVehicle(id, minutesLeft);
        // Collects the events raised during the test; Assert.Single requires exactly one repair
        // event.
        List<UpdateRepairStateEvent> repaired = listen<UpdateRepairStateEvent>();
        openGarage();

        VehicleInfoController info = openInfo(name);
        tick(3);

        Assert.True(active(info, "DamagedPlate"));
        Assert.Equal(countdown, text(info, "DamagedPlate/RepairTime"));
        Assert.Equal(price, text(info, "DamagedPlate/RepairSkip/Cost"));
        Assert.Equal(inGems, active(info, "DamagedPlate/RepairSkip/Gem"));
        Assert.Equal(!inGems, active(info, "DamagedPlate/RepairSkip/Coin"));

        click(info, "DamagedPlate/RepairSkip");

        Assert.Equal(soft, player().SoftCurrency);
        Assert.Equal(hard, player().HardCurrency);
        Assert.Equal(0, vehicle(id).IsBroken);
        Assert.False(active(info, "DamagedPlate"));
        Assert.Single(repaired);
    }

    [Fact]
    public void theGarageIconShowsWhileAVehicleCanBeUpgradedOrWaitsToFinishItsUpgrade()
    {
        openGarage();
        // The icon is on while the buggy can be upgraded, off once the upgrade starts, on when it
        // waits to be finished after the skip, and off after finishing.
        Assert.True(m_garageIcon.activeSelf);

        VehicleInfoController info = openInfo("Scout Buggy");
        click(info, "UpgradeButton");
        Assert.False(m_garageIcon.activeSelf);

        tick(3);
        click(info, "SkipButton");
        Assert.True(m_garageIcon.activeSelf);

        click(info, "FinishButton");
        Assert.False(m_garageIcon.activeSelf);
    }

    [Fact]
    public void theGarageIconFollowsSoftCurrencyAndPartChanges()
    {
        openGarage();

        // 950 spent leaves 50 coins, too few to upgrade, so the icon goes off; adding 50 turns it
        // back on, and spending three parts of type 4 turns it off again.
        UserDBHelper.trySpendPlayerSoftCorrency(950);
        Assert.False(m_garageIcon.activeSelf);

        UserDBHelper.addSoftCurrency(50);
        Assert.True(m_garageIcon.activeSelf);

        PartsDBHelper.spendPart(0, 4, 3);
        Assert.False(m_garageIcon.activeSelf);
    }

    [Fact]
    public void theOpenAllVehiclesDebugButtonGivesThePlayerEveryLockedVehicle()
    {
        // The debug button is clicked before the garage opens, so the garage already reads every
        // vehicle as unlocked.
        GameObject debug = new GameObject("OpenAllVehicles");
        debug.AddComponent<OpenAllVehicles>();

        button(debug, debug, "openAllVehicles").simulateClick();
        openGarage();

        Assert.Equal("UNLOCKED 6/6", m_unlockedTip.text);
        Assert.Equal(new[] { "Scout Buggy", "Pickup", "Hauler", "Raider", "Gunner", "Juggernaut" }, listed());
        Assert.Equal(1, vehicle(6).Level);
    }

    // ---- the Garage scene ----

    /// <summary>
    /// Builds the Garage scene's objects as the scene holds them (prefabs under an inactive holder)
    /// and runs its first frames.
    /// </summary>
    private void openGarage()
    {
        m_garage = buildScreen<GarageController, VehicleScrollDelegare, VehicleInfoController>("Garage", "m_garageController", "m_vehicleCellPrefab", out GameObject scene);

        m_filters.Clear();
        // Each filter is its own button target for onFilterClick and is kept by type for the tests
        // to click.
        foreach (GarageFilter.FilterType type in new[] { GarageFilter.FilterType.LITE, GarageFilter.FilterType.MEDIUM, GarageFilter.FilterType.HEAVY })
        {
            GarageFilter filter = add<GarageFilter>(scene, "Filter" + type);
            button(filter.gameObject, filter.gameObject, "onFilterClick");
            set(filter, "m_garageController", m_garage);
            set(filter, "m_filterType", type);
            set(filter, "m_activeStateGraphic", child(filter.gameObject, "On"));
            set(filter, "m_noActiveStateGraphic", child(filter.gameObject, "Off"));
            m_filters[type] = filter;
        }

        // The garage icon the tests check is the reminder's UpgradeIcon child.
        m_garageIcon = reminder<GarageScreenReminder>(scene, "TopPanelGarageButton");
        // The scene is activated only after the filters and reminder are wired, and then two
        // frames run.
        scene.SetActive(true);
        tick(2);
    }

    private VehicleInfoController openInfo(string name) => openInfo<VehicleInfoController>(name);
}
