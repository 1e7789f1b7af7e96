/*
 * Checks the garage's crew screen on the seed data. It covers the list of open and locked members,
 * each member's info window, the upgrade flow of upgrade, skip and finish, and the crew icon on
 * the top panel. openCrew builds the scene, keeps the reminder's icon object and runs two frames.
 * Tests change Crew rows through crew and save, drive the info window with clicks and ticks, then
 * compare the window, the list cells, the player's currencies and the rows.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrewTests : GarageScene
{
    /// <summary>
    /// The icon object under the top panel's crew button; its activeSelf is what the icon test
    /// reads.
    /// </summary>
    private GameObject m_crewIcon;

    public CrewTests()
    {
        // The base constructor's restart empties PlayerPrefs, so this runs after it and the flag
        // holds in every test.
        PlayerPrefs.SetInt("STATE_TUTORIAL_CHAPTER_END_TUTOR", 1);
    }

    [Fact]
    public void theCrewScreenListsTheOpenMembersThenTheLockedOnesEachCellWithItsData()
    {
        openCrew();

        Assert.Equal("UNLOCKED 3/5", m_unlockedTip.text);
        // Open members come first, then a | separator, then the locked ones: three of the five are
        // open, matching the tip.
        Assert.Equal(new[] { "Flamer", "Welder", "Shocker", "|", "Trapper (locked)", "Grenadier (locked)" }, listed());
        Assert.Equal(new[] { "Level 1", "Level 1", "Level 5" }, new[] { "Flamer", "Welder", "Shocker" }.Select(n => text(cell(n), "Level")));
        Assert.True(active(cell("Welder"), "InConvoy"));
        Assert.False(active(cell("Shocker"), "InConvoy"));

        // A locked member opens nothing.
        click(cell("Trapper"));
        tick();
        // No CrewInfoController exists after the tap and a frame, so the locked cell opened no
        // window.
        Assert.Null(UnityEngine.Object.FindObjectOfType<CrewInfoController>());
    }

    /// <summary>
    /// Each row gives the member id, its name, tier, upgrade cost and description, and its four
    /// stats with the next level's gain after each.
    /// </summary>
    [Theory]
    [InlineData(1, "Flamer", "COMMON", "80", "Sets enemy vehicles on fire. ", new[] { "DAMAGE 6 +1", "DPS 5 +1", "RANGE 3", "BURN 12 +2" })]
    [InlineData(2, "Welder", "COMMON", "80", "Welds the vehicle he rides on back together. ", new[] { "DAMAGE 0", "DPS 0", "RANGE 2", "HEAL 5 +1" })]
    [InlineData(3, "Shocker", "SPECIAL", "120", "Stuns enemy vehicles with electric shots. ", new[] { "DAMAGE 12 +2", "DPS 6 +1", "RANGE 5", "STUN 2" })]
    [InlineData(4, "Trapper", "SPECIAL", "120", "Throws nets that slow enemy vehicles down. ", new[] { "DAMAGE 10 +2", "DPS 7 +1", "RANGE 6", "SLOW 2 +1" })]
    [InlineData(5, "Grenadier", "EPIC", "160", "Throws grenades that explode on impact. ", new[] { "DAMAGE 30 +3", "DPS 12 +1", "RANGE 7", "EXPLOSIVE 15 +1" })]
    public void tappingAMemberOpensItsInfoWithLevelTierDescriptionAndStatsWithTheirNextLevelGains(int id, string name, string rarity, string cost, string description, string[] expectedStats)
    {
        // The member is the player's (a locked one is given first) at level 1, with the victory the
        // next level needs.
        MapDBHelper.createNewCrewOfType(id);
        // The first member of that type is set to level 1 with one victory, which the plate shows
        // as 1/1, victories held over victories needed.
        Crew member = DBProvider.instance<I_GarageDBProvider>().getCrewsByBasicCrewId(0, id)[0];
        member.Level = 1;
        member.VictoriesCount = 1;
        save(member);
        openCrew();

        CrewInfoController info = openInfo<CrewInfoController>(name);

        Assert.Equal(name, text(info, "TierPlate/Name"));
        Assert.Equal("1", text(info, "TierPlate/Level"));
        Assert.Equal(rarity, text(info, "TierPlate/Rarity"));
        Assert.Equal(description, text(info, "Description"));
        Assert.Equal(expectedStats, stats(info));
        Assert.Equal(new[] { "1/1" }, plates(info));
        Assert.Equal(cost, text(info, "Requirements/Cost"));

        click(info, "BackButton");

        // Unity's overloaded == treats a destroyed object as null, so this checks that BackButton
        // destroyed the window.
        Assert.True(info == null);
    }

    [Fact]
    public void upgradingSpendsTheVictoriesAndCoinsSkippingPaysThePriceShownAndFinishingRaisesTheLevel()
    {
        openCrew();
        CrewInfoController info = openInfo<CrewInfoController>("Flamer");

        click(info, "UpgradeButton");
        tick(3);

        // Upgrading Flamer from level 1 costs 80 coins, taking 1000 to 920, and its victories drop
        // from the seed's 2 to 0.
        Assert.Equal(920, player().SoftCurrency);
        Assert.Equal(0, crew(1).VictoriesCount);
        Assert.True(active(info, "SkipButton"));
        Assert.False(active(info, "UpgradeButton"));
        // After three frames the timer reads 01:59 in the window and on the list cell alike; two
        // minutes cost 1 hard currency to skip.
        Assert.Equal("01:59", text(info, "SkipButton/Timer"));
        Assert.Equal("01:59", text(cell("Flamer"), "Timer"));
        Assert.Equal("1", text(info, "SkipButton/Cost"));

        click(info, "SkipButton");

        // Skipping pays the 1 shown, taking 50 to 49; IsUpgraded set to 1 marks an upgrade that
        // waits for Finish.
        Assert.Equal(49, player().HardCurrency);
        Assert.Equal(1, crew(1).IsUpgraded);
        Assert.True(active(info, "FinishButton"));
        Assert.False(active(info, "SkipButton"));

        click(info, "FinishButton");

        // Finishing raises the level to 2 and adds 15 XP. The stats then show no gains, and the
        // plate shows 0 of the 2 victories level 3 needs.
        Assert.Equal(2, crew(1).Level);
        Assert.Equal(15, player().XP);
        Assert.Equal("2", text(info, "TierPlate/Level"));
        Assert.Equal(new[] { "DAMAGE 7", "DPS 6", "RANGE 3", "BURN 14" }, stats(info));
        Assert.Equal(new[] { "0/2" }, plates(info));
        Assert.Equal("Level 2", text(cell("Flamer"), "Level"));
    }

    [Fact]
    public void whenTheUpgradeTimerRunsOutTheFinishButtonShowsAndTheCellTimerHides()
    {
        openCrew();
        CrewInfoController info = openInfo<CrewInfoController>("Flamer");
        click(info, "UpgradeButton");
        tick(3);

        // Two minutes later the timer has ended.
        Crew flamer = crew(1);
        // The finish time is moved one second into the past. Reopening the window after three
        // frames shows the upgrade as done without a skip.
        flamer.UpgradeFinishTime = DateTime.Now.AddSeconds(-1).ToBinary();
        save(flamer);
        click(info, "BackButton");
        info = openInfo<CrewInfoController>("Flamer");
        tick(3);

        Assert.Equal(1, crew(1).IsUpgraded);
        Assert.True(active(info, "FinishButton"));
        Assert.False(active(info, "SkipButton"));
        Assert.False(active(cell("Flamer"), "Timer"));
    }

    [Fact]
    public void aMemberAtTheTopLevelWithoutTheVictoriesOrShortOfCoinsIsNotUpgraded()
    {
        openCrew();
        CrewInfoController shocker = openInfo<CrewInfoController>("Shocker");

        // Shocker is at level 5, the top, so the press spends no coins and sets no finish time.
        click(shocker, "UpgradeButton");
        Assert.Equal(1000, player().SoftCurrency);
        Assert.Equal(0L, crew(3).UpgradeFinishTime);
        click(shocker, "BackButton");

        CrewInfoController welder = openInfo<CrewInfoController>("Welder");
        // The Welder has 0 of the 1 victory needed, so its button is refused.
        Assert.Equal(new[] { "0/1" }, plates(welder));
        Assert.False(click(welder, "UpgradeButton"));
        click(welder, "BackButton");

        // Spending 950 leaves 50, under Flamer's 80 price: the cost turns red. The press goes
        // through, yet coins, timer and victories stay as they were.
        UserDBHelper.trySpendPlayerSoftCorrency(950);
        CrewInfoController flamer = openInfo<CrewInfoController>("Flamer");

        Assert.Equal(Color.red, flamer.transform.Find("Requirements/Cost").GetComponent<tk2dTextMesh>().color);
        Assert.True(click(flamer, "UpgradeButton"));
        Assert.Equal(50, player().SoftCurrency);
        Assert.Equal(0L, crew(1).UpgradeFinishTime);
        Assert.Equal(2, crew(1).VictoriesCount);
    }

    [Fact]
    public void theLastUpgradeShowsItsGainsAndFinishingItLeavesTheUpgradeButtonUnusable()
    {
        // Flamer at level 4 with its upgrade already done, so the window offers Finish and shows
        // the gains of level 5.
        Crew flamer = crew(1);
        flamer.Level = 4;
        flamer.IsUpgraded = 1;
        flamer.VictoriesCount = 4;
        save(flamer);
        openCrew();
        CrewInfoController info = openInfo<CrewInfoController>("Flamer");
        Assert.Equal(new[] { "DAMAGE 10 +2", "DPS 8 +2", "RANGE 3", "BURN 25 +11" }, stats(info));

        click(info, "FinishButton");

        Assert.Equal("5", text(info, "TierPlate/Level"));
        Assert.False(click(info, "UpgradeButton"));
        // At level 5 no upgrade starts: no finish time is set and no coins go.
        Assert.Equal((5, 0L, 1000), (crew(1).Level, crew(1).UpgradeFinishTime, player().SoftCurrency));
    }

    [Fact]
    public void theCrewIconShowsWhileAMemberCanBeUpgradedOrHasFinishedItsUpgradeAndFollowsSoftCurrency()
    {
        openCrew();
        Assert.True(m_crewIcon.activeSelf);

        // 50 coins left are under Flamer's 80, so the icon hides; 100 covers it again, so it
        // shows.
        UserDBHelper.trySpendPlayerSoftCorrency(950);
        Assert.False(m_crewIcon.activeSelf);
        UserDBHelper.addSoftCurrency(50);
        Assert.True(m_crewIcon.activeSelf);

        CrewInfoController info = openInfo<CrewInfoController>("Flamer");
        // Starting the upgrade spends Flamer's victories, and the icon hides; the skipped,
        // unfinished upgrade shows it again, and finishing hides it.
        click(info, "UpgradeButton");
        Assert.False(m_crewIcon.activeSelf);

        tick(3);
        click(info, "SkipButton");
        Assert.True(m_crewIcon.activeSelf);

        click(info, "FinishButton");
        Assert.False(m_crewIcon.activeSelf);
    }

    // ---- the Crew scene ----

    /// <summary>
    /// Builds the Crew scene's objects as the scene holds them, with the top panel's crew button,
    /// and runs its first frames.
    /// </summary>
    private void openCrew()
    {
        buildScreen<CrewWindowController, CrewScrollDelegare, CrewInfoController>("Crew", "m_crewWindowController", "m_crewCellPrefab", out GameObject scene);
        m_crewIcon = reminder<CrewScreenReminder>(scene, "TopPanelCrewButton");
        // The scene is activated only after its parts are wired, so its components wake with their
        // fields set, as a scene file would have them.
        scene.SetActive(true);
        tick(2);
    }
}
