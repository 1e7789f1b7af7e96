/*
 * Drives the Gatcha chest scene end to end. openGatchaScene builds the buttons, timer, reward
 * panel and box-animation objects around one shared GatchaModel, sets each view's private fields
 * to the scene objects, and ticks once so the views show the stored state. Each test starts the
 * game and may rewrite the player's last free-collect time and paid-box count. It then builds the
 * scene and seeds Unity's random generator just before a click, so the draw is fixed. Finally it
 * checks the stored garage, parts, currencies and logged analytics events against what the scene
 * objects show. The state is always written before the scene is built, so the first tick already
 * reflects it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Gatcha scene: the free chest on its timer, the paid chest and the weighted reward. The
/// random seeds below are chosen for the reward they draw from the seed's GatchaItemType weights
/// (1: common parts, 13: special parts, 4: tier-1 vehicle Gunner, 10: tier-1 crew Trapper).
/// </summary>
public class GatchaTests : GameTest
{
    /// <summary>The Gatcha scene's objects as the scene holds them.</summary>
    private class GatchaScene
    {
        /// <summary>
        /// One model instance is handed to every view below, so a click on the controller's buttons
        /// is seen by the timer, panel and box views through it.
        /// </summary>
        public GatchaModel model;
        public tk2dUIItem freeButton;
        public tk2dUIItem paidButton;
        public tk2dTextMesh paidPrice;
        public tk2dTextMesh timer;
        public GameObject sawFx;
        public GameObject boxAvaliableFx;
        public GameObject boxUnlocked;
        public GameObject boxLocker;
        public GameObject effectMarker;
        public GatchaRewardPanelView rewardPanel;
        public tk2dUIItem closeRewardButton;
        public GameObject partsReward;
        public GameObject vehicleReward;
        public GameObject crewReward;
    }

    private static GatchaScene openGatchaScene()
    {
        GatchaScene s = new GatchaScene();
        s.model = new GameObject("GatchaModel").AddComponent<GatchaModel>();

        // The controller object is wired while inactive and only switched on once every field is
        // set, so its components never start with unset fields.
        GameObject controllerGo = inactive("GatchaButtons");
        set(controllerGo.AddComponent<GatchaButtonsController>(), "m_gatchaModel", s.model);
        GatchaButtonsView buttonsView = controllerGo.AddComponent<GatchaButtonsView>();
        // The two buttons are bound to the controller's collectGatcha and collectPaidGatcha
        // handlers, which the tests trigger with simulateClick.
        s.freeButton = button(new GameObject("FreeButton"), controllerGo, "collectGatcha");
        s.paidButton = button(new GameObject("PaidButton"), controllerGo, "collectPaidGatcha");
        s.paidPrice = new GameObject("PaidPrice").AddComponent<tk2dTextMesh>();
        set(buttonsView, "m_gatchaFreeCollectButton", s.freeButton.gameObject);
        set(buttonsView, "m_gatchaPaidCollectButton", s.paidButton.gameObject);
        set(buttonsView, "m_gatchaPaidCollectPrice", s.paidPrice);
        set(buttonsView, "m_gatchaModel", s.model);
        controllerGo.SetActive(true);

        GameObject timerGo = new GameObject("GatchaTimer");
        s.timer = timerGo.AddComponent<tk2dTextMesh>();
        GatchaTimerView timerView = timerGo.AddComponent<GatchaTimerView>();
        set(timerView, "m_timerTextMesh", s.timer);
        set(timerView, "m_gatchaModel", s.model);

        // The panel stays inactive here; the animation view gets it through m_rewardPanel and the
        // tests see it appear only after the reveal delays.
        GameObject panelGo = inactive("RewardPanel");
        s.rewardPanel = panelGo.AddComponent<GatchaRewardPanelView>();
        s.partsReward = new GameObject("PartsReward");
        s.vehicleReward = new GameObject("VehicleReward");
        s.crewReward = new GameObject("CrewReward");
        set(s.rewardPanel, "m_gatchaModel", s.model);
        set(s.rewardPanel, "m_partsRewardObject", s.partsReward);
        set(s.rewardPanel, "m_vehicleRewardObject", s.vehicleReward);
        set(s.rewardPanel, "m_crewRewardObject", s.crewReward);
        s.closeRewardButton = button(child(panelGo, "CloseRewardButton"), panelGo, "closeRewardPanel");

        GameObject animationGo = inactive("GatchaBox");
        GatchaAnimationView animationView = animationGo.AddComponent<GatchaAnimationView>();
        s.sawFx = new GameObject("SawFx");
        s.boxAvaliableFx = new GameObject("BoxAvaliableFx");
        s.boxUnlocked = new GameObject("BoxUnlocked");
        s.boxLocker = new GameObject("BoxLocker");
        s.effectMarker = new GameObject("UnboxingEffectMarker");
        set(animationView, "m_gatchaModel", s.model);
        set(animationView, "m_sawFxObject", s.sawFx);
        set(animationView, "m_boxAvaliableFxObject", s.boxAvaliableFx);
        set(animationView, "m_rewardPanel", s.rewardPanel);
        set(animationView, "m_boxUnlockedObject", s.boxUnlocked);
        set(animationView, "m_boxLockerObject", s.boxLocker);
        set(animationView, "m_unboxingEffectMarker", s.effectMarker);
        set(animationView, "m_unboxingEffectPrefab", new GameObject("UnboxingEffect (prefab placeholder)"));
        set(animationView, "m_boxHideDelaySec", 0.5f);
        set(animationView, "m_rewardShowDelaySec", 1f);
        animationGo.SetActive(true);

        // One tick lets the views read the stored state, so the tests can check buttons, box and
        // timer straight after this returns.
        tick();
        return s;
    }

    /// <summary>Stores the free chest's last collect time (minutes ago) and paid boxes opened since.</summary>
    private static void setGatchaState(double lastFreeMinutesAgo, int paidBoxes)
    {
        changePlayer(user =>
        {
            // Stored as DateTime ticks. After a collect the timer reads 03:59:5x, so the free
            // period is four hours: 241 minutes ago makes the free chest due, while 100 minutes
            // ago leaves 140 minutes, shown as 02:20:00 less the seconds ticked.
            user.LastGatchaCollectTime = DateTime.Now.AddMinutes(-lastFreeMinutesAgo).Ticks;
            user.PaidGatchaBoxCollected = paidBoxes;
        });
    }

    private static bool[] boxShown(GatchaScene s)
    {
        // Order is unlocked box, available effect, locker, saw effect: { true, true, false, false
        // } is the free chest on offer, { false, false, true, true } is the locked box counting
        // down.
        return new[] { s.boxUnlocked.activeSelf, s.boxAvaliableFx.activeSelf, s.boxLocker.activeSelf, s.sawFx.activeSelf };
    }

    private static List<int> playerVehicleTypes()
    {
        // Sorted ids of user 0's vehicles, so comparisons ignore storage order; a fresh player
        // owns 1, 2 and 3.
        return DBProvider.instance<I_GarageDBProvider>().getUserVehicles(0).Select(v => v.BasicVehicleId).OrderBy(id => id).ToList();
    }

    private static List<int> playerCrewTypes()
    {
        return DBProvider.instance<I_GarageDBProvider>().getOpenCrewsForUser(0).Select(c => c.BasicCrewId).OrderBy(id => id).ToList();
    }

    [Fact]
    public void theFreeChestIsOfferedOnceItsPeriodHasPassedAndCollectingItAppliesTheDrawnRewardAndRestartsTheTimer()
    {
        startGame();
        // Two paid boxes are stored, yet after the free collect the count is 0 and the price is
        // back to "10": collecting the free chest restarts the paid price ladder.
        setGatchaState(241, 2);
        GatchaScene s = openGatchaScene();

        Assert.True(s.freeButton.gameObject.activeSelf);
        Assert.False(s.paidButton.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, false, false }, boxShown(s));
        // While the free chest is due the timer shows nothing.
        Assert.Equal(string.Empty, s.timer.text);

        // Seed 4 draws the Gunner, which appears as vehicle id 5 next to the starting 1, 2, 3.
        UnityEngine.Random.InitState(4);
        Assert.True(s.freeButton.simulateClick());

        Assert.Equal(new[] { 1, 2, 3, 5 }, playerVehicleTypes());
        User user = player();
        // The collect time is reset to now, within five seconds of slack for the test run.
        Assert.InRange(DateTime.Now - new DateTime(user.LastGatchaCollectTime), TimeSpan.Zero, TimeSpan.FromSeconds(5));
        Assert.Equal(0, user.PaidGatchaBoxCollected);
        // Hard currency stays at the starting 50, so the free chest costs nothing.
        Assert.Equal(50, user.HardCurrency);
        Amplitude.LoggedEvent chest = lastLogged("ITEMS_GATCHA_CHEST_ACQUIRED");
        Assert.Equal("free", chest.properties["reason"]);
        Assert.Equal(0, chest.properties["price"]);
        Assert.Equal("{VEHICLE:Gunner:1}", chest.properties["drop"]);
        Assert.Equal("free_chest", lastLogged("VEHICLE_UNLOCKED_ITEM_REWARD_NEW").properties["from"]);
        Assert.False(s.freeButton.gameObject.activeSelf);
        Assert.True(s.paidButton.gameObject.activeSelf);
        Assert.Equal("10", s.paidPrice.text);

        // After the reveal delays the panel shows the vehicle object, and the timer has restarted
        // from four hours with under ten seconds gone.
        tick(70);

        Assert.StartsWith("03:59:5", s.timer.text);
        Assert.Equal(new[] { false, true, false }, new[] { s.partsReward.activeSelf, s.vehicleReward.activeSelf, s.crewReward.activeSelf });
    }

    [Fact]
    public void beforeThePeriodThePaidChestIsOfferedAndTheTimerCountsDownToTheFreeOne()
    {
        startGame();
        setGatchaState(100, 0);
        GatchaScene s = openGatchaScene();
        tick(35);

        Assert.False(s.freeButton.gameObject.activeSelf);
        Assert.True(s.paidButton.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true, true }, boxShown(s));
        // 240 - 100 = 140 minutes left, i.e. 02:20:00 minus the seconds that passed over 35 ticks.
        Assert.StartsWith("02:19:5", s.timer.text);
    }

    [Fact]
    public void thePaidChestChargesTheOpenPriceOfTheNextBoxAndGrantsNothingWithoutEnoughHardCurrency()
    {
        startGame();
        // Collected just now, so only the paid button is offered.
        setGatchaState(0, 0);
        GatchaScene s = openGatchaScene();
        Assert.Equal("10", s.paidPrice.text);

        UnityEngine.Random.InitState(4);
        s.paidButton.simulateClick();

        // Prices double with PaidGatchaBoxCollected: 0 → 10, 1 → 20, 2 → 40, so 50 - 10 = 40 here
        // and 40 - 20 = 20 after the next click.
        Assert.Equal(40, player().HardCurrency);
        Assert.Equal(new[] { 1, 2, 3, 5 }, playerVehicleTypes());
        Assert.Equal("purchased_chest", lastLogged("VEHICLE_UNLOCKED_ITEM_REWARD_NEW").properties["from"]);
        Assert.Equal("premium", lastLogged("ITEMS_GATCHA_CHEST_ACQUIRED").properties["reason"]);
        Assert.Equal(10, lastLogged("ITEMS_GATCHA_CHEST_ACQUIRED").properties["price"]);
        Assert.Equal("20", s.paidPrice.text);

        UnityEngine.Random.InitState(1);
        s.paidButton.simulateClick();

        Assert.Equal(20, player().HardCurrency);
        // A fresh player holds 6 of part type 1; seed 1 adds the drawn quantity there.
        Assert.Equal(6 + s.model.rewardData.qty, partQty(1));
        Assert.Equal(2, player().PaidGatchaBoxCollected);
        Assert.Equal("40", s.paidPrice.text);

        // The third box costs 40 with only 20 left: nothing is charged, counted, granted or
        // logged, and the price stays at 40.
        int chestsLogged = loggedEvents().Count(e => e == "ITEMS_GATCHA_CHEST_ACQUIRED");
        s.paidButton.simulateClick();

        Assert.Equal(20, player().HardCurrency);
        Assert.Equal(2, player().PaidGatchaBoxCollected);
        Assert.Equal(6 + s.model.rewardData.qty, partQty(1));
        Assert.Equal(chestsLogged, loggedEvents().Count(e => e == "ITEMS_GATCHA_CHEST_ACQUIRED"));
        Assert.Equal("40", s.paidPrice.text);
    }

    [Fact]
    public void theOpeningAnimationHidesTheBoxThenTheRewardPanelShowsTheAppliedRewardUntilItIsClosed()
    {
        startGame();
        // No state is written, so a fresh player's free chest is available.
        GatchaScene s = openGatchaScene();
        Assert.False(s.rewardPanel.gameObject.activeSelf);

        UnityEngine.Random.InitState(10);
        s.freeButton.simulateClick();

        // Seed 10 draws the crew Trapper, added as crew id 4 beside the starting 1, 2, 3.
        Assert.Equal(new[] { 1, 2, 3, 4 }, playerCrewTypes());
        Assert.Equal(1, s.effectMarker.transform.childCount);

        tick(20);

        // All four box objects are hidden after the hide delay, while the panel waits for the
        // longer reward delay.
        Assert.Equal(new[] { false, false, false, false }, boxShown(s));
        Assert.False(s.rewardPanel.gameObject.activeSelf);

        tick(30);

        Assert.True(s.rewardPanel.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, true }, new[] { s.partsReward.activeSelf, s.vehicleReward.activeSelf, s.crewReward.activeSelf });

        s.closeRewardButton.simulateClick();

        Assert.False(s.rewardPanel.gameObject.activeSelf);
        // Closing the panel shows the locked box again, since the free chest was just taken.
        Assert.Equal(new[] { false, false, true, true }, boxShown(s));
    }

    [Fact]
    public void aSpecialPartsChestAddsThePartsAndTheRewardPanelShowsParts()
    {
        startGame();
        GatchaScene s = openGatchaScene();

        UnityEngine.Random.InitState(13);
        s.freeButton.simulateClick();
        tick(50);

        UserDBHelper.RewardData reward = s.model.rewardData;
        // Seed 13 draws special parts of type 4; a fresh player holds 3, and the garage and crews
        // are untouched.
        Assert.Equal((UserDBHelper.RewardData.Type.SPECIAL_PARTS, 4), (reward.type, reward.partTypeId));
        Assert.Equal(3 + reward.qty, partQty(4));
        Assert.Equal(new[] { 1, 2, 3 }, playerVehicleTypes());
        Assert.Equal(new[] { 1, 2, 3 }, playerCrewTypes());
        Assert.Equal(new[] { true, false, false }, new[] { s.partsReward.activeSelf, s.vehicleReward.activeSelf, s.crewReward.activeSelf });
    }

    [Fact]
    public void partsAreDrawnWithAVehicleAtTheTopLevelAndAnOwnedVehicleIsPaidItsGatchaPrice()
    {
        startGame();
        setGatchaState(241, 0);
        // Vehicle 1 is raised to level 9, yet seed 1 still yields parts of type 1.
        Vehicle buggy = vehicle(1);
        buggy.Level = 9;
        save(buggy);
        GatchaScene s = openGatchaScene();

        UnityEngine.Random.InitState(1);
        s.freeButton.simulateClick();

        Assert.Equal(6 + s.model.rewardData.qty, partQty(1));
        Assert.False(s.freeButton.gameObject.activeSelf);

        // The same seed twice draws the Gunner both times. The second paid box finds it owned and
        // pays 600 soft currency on top of the starting 1000, while hard currency drops by 10 and
        // then 20.
        UnityEngine.Random.InitState(4);
        s.paidButton.simulateClick();
        UnityEngine.Random.InitState(4);
        s.paidButton.simulateClick();

        Assert.Equal(new[] { 1, 2, 3, 5 }, playerVehicleTypes());
        Assert.Equal(1000 + 600, player().SoftCurrency);
    }
    [Fact]
    public void withEveryOpenVehicleAtTheTopLevelBothChestsStillDrawPartsAndTheFreeTimerRestarts()
    {
        startGame();
        setGatchaState(241, 0);
        // Every vehicle the player owns is set to level 9.
        foreach (Vehicle upgraded in DBProvider.instance<I_GarageDBProvider>().getUserVehicles(0))
        {
            upgraded.Level = 9;
            save(upgraded);
        }
        GatchaScene s = openGatchaScene();

        UnityEngine.Random.InitState(1);
        s.freeButton.simulateClick();
        UserDBHelper.RewardData free = s.model.rewardData;
        UnityEngine.Random.InitState(1);
        s.paidButton.simulateClick();
        tick(70);

        UserDBHelper.RewardData paid = s.model.rewardData;
        Assert.Equal((UserDBHelper.RewardData.Type.COMMON_PARTS, UserDBHelper.RewardData.Type.COMMON_PARTS), (free.type, paid.type));
        Assert.Equal(6 + free.qty + paid.qty, partQty(1));
        Assert.StartsWith("03:59:5", s.timer.text);
        // One paid box after the free collect reset the count: 50 - 10 = 40 and the count is 1.
        Assert.Equal(40, player().HardCurrency);
        Assert.Equal(1, player().PaidGatchaBoxCollected);
    }

    [Fact]
    public void whenTheRankThatTheVehiclesNeedHasNoChanceTheCommonChestDrawsARankThatHasOne()
    {
        // Written before the game starts; all the chance sits on the last of the four entries, and
        // the test expects part type 3, of which a fresh player holds none.
        save(new Config { Name = "CapitalCity_CommonPartsRankChances", Data = "0,0,0,100" });
        startGame();
        setGatchaState(241, 0);
        GatchaScene s = openGatchaScene();

        UnityEngine.Random.InitState(1);
        s.freeButton.simulateClick();

        UserDBHelper.RewardData reward = s.model.rewardData;
        Assert.Equal((UserDBHelper.RewardData.Type.COMMON_PARTS, 3), (reward.type, reward.partTypeId));
        Assert.Equal(reward.qty, partQty(3));
    }
}
