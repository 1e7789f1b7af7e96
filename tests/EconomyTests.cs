/*
 * Checks the economy helpers directly on the seed data, with no scene. It covers spending and
 * adding currencies, cargo in the hold, experience levels, drawn parts rewards, applied rewards,
 * and fusing, selling and spending parts, plus timer skip prices. Tests call the helpers and
 * collect raised events with listen and logged analytics events through Amplitude. They then check
 * the User, part and analytics rows, several after restart, which drops the cached player so
 * values are read back from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using RewardType = UserDBHelper.RewardData.Type;

/// <summary>
/// Currencies, cargo, experience, rewards, parts and skip prices on the seed data (the player has
/// 1000 soft and 50 hard currency, a cargo hold of 200 with a 0.25 safety share, 6 BOLT_1, 1 BOLT_2
/// and 3 SPRING_1).
/// </summary>
public class EconomyTests : GameTest
{
    [Fact]
    public void spendingCurrencyTakesItWhenTheBalanceCoversTheCostAndOtherwiseLeavesTheBalance()
    {
        List<SoftCurrencyChangeEvent> soft = listen<SoftCurrencyChangeEvent>();
        List<HardCurrencyChangeEvent> hard = listen<HardCurrencyChangeEvent>();

        // The spent reason set beforehand becomes the logged reason: TAX logs "tax", REFUEL logs
        // "refuel".
        GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.TAX;
        Assert.True(UserDBHelper.trySpendPlayerSoftCorrency(1000));
        // With 0 left, spending 1 fails; 50 − 20 leaves 30, so spending 31 fails too.
        Assert.False(UserDBHelper.trySpendPlayerSoftCorrency(1));
        GameAnalyticsController.spentReasonType = GameAnalyticsController.SpentReasonType.REFUEL;
        Assert.True(UserDBHelper.trySpendPlayerHardCorrency(20));
        Assert.False(UserDBHelper.trySpendPlayerHardCorrency(31));

        // Only the successful spends raise change events, each carrying the new balance; failures
        // log nothing.
        Assert.Equal(new[] { 0 }, soft.Select(e => e.newValue));
        Assert.Equal(new[] { 30 }, hard.Select(e => e.newValue));
        Assert.Equal(new[] { "CURRENCY_SOFT_SPENT", "CURRENCY_HARD_SPENT" }, loggedEvents());
        Assert.Equal(1000, lastLogged("CURRENCY_SOFT_SPENT").properties["value"]);
        Assert.Equal("tax", lastLogged("CURRENCY_SOFT_SPENT").properties["reason"]);
        Assert.Equal("refuel", lastLogged("CURRENCY_HARD_SPENT").properties["reason"]);
        restart();
        Assert.Equal(0, player().SoftCurrency);
        Assert.Equal(30, player().HardCurrency);
    }

    [Fact]
    public void softCurrencyStaysWithinItsBoundsAndPaidCurrencyCountsAsPurchased()
    {
        // Taking 5000 from 1000 stops at 0 rather than going negative.
        UserDBHelper.addSoftCurrency(-5000);
        Assert.Equal(0, player().SoftCurrency);
        // Paid amounts add to the balances like free ones: 0 + 500 soft and 50 + 100 hard.
        UserDBHelper.addPaidSoftCurrency(500);
        UserDBHelper.addPaidHardCurrency(100);
        Assert.Equal(500, player().SoftCurrency);
        Assert.Equal(150, player().HardCurrency);
        UserDBHelper.addSoftCurrency(99999999);
        Assert.Equal(99999999, player().SoftCurrency);

        Amplitude.LoggedEvent paidSoft = Amplitude.Instance.loggedEvents[1];
        Assert.Equal(("CURRENCY_SOFT_RECEIVED", "paid", "paid"), (paidSoft.name, paidSoft.properties["type"], paidSoft.properties["reason"]));
        Amplitude.LoggedEvent paidHard = lastLogged("CURRENCY_HARD_RECEIVED");
        Assert.Equal(("paid", "purchase"), (paidHard.properties["type"], paidHard.properties["reason"]));
        // The last soft receipt, from the 99999999 add, is typed free.
        Assert.Equal("free", lastLogged("CURRENCY_SOFT_RECEIVED").properties["type"]);
        AnalyticsData analytics = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
        // Paid totals and current paid balances count only the paid adds, 500 soft and 100 hard.
        Assert.Equal((500, 500, 100, 100), (analytics.Total_paid_soft_got, analytics.Current_paid_soft, analytics.Total_paid_hard_got, analytics.Current_paid_hard));
    }

    [Fact]
    public void cargoFillsOnlyUpToTheHoldAndIsSpentOnlyWhenThereIsEnough()
    {
        // The hold is 200: AMMO's 150 fits whole, while FOOD gets only the 50 left of its 80.
        UserDBHelper.addResourceValue(ResourceType.AMMO, 150);
        UserDBHelper.addResourceValue(ResourceType.FOOD, 80);

        Assert.Equal(new Dictionary<ResourceType, int> { { ResourceType.AMMO, 150 }, { ResourceType.FOOD, 50 }, { ResourceType.MEDICINES, 0 } }, UserDBHelper.getResources());
        // Spending 60 of 50 fails and keeps the 50; spending exactly 50 succeeds.
        Assert.False(UserDBHelper.spendResource(ResourceType.FOOD, 60));
        Assert.Equal(50, UserDBHelper.getResourceValue(ResourceType.FOOD));
        Assert.True(UserDBHelper.spendResource(ResourceType.FOOD, 50));
        Assert.Equal(150, UserDBHelper.getCurrentCargoAmount());
        // The safety limit is the hold's 200 times the 0.25 share, 50.
        Assert.Equal(50, UserDBHelper.calcSafetyCargoLimit());

        UserDBHelper.clearResources();
        // Clearing zeros every resource type and keeps all three keys.
        Assert.Equal(new[] { 0, 0, 0 }, UserDBHelper.getResources().Values);
    }

    [Fact]
    public void experienceRaisesSeveralLevelsAtOnceCarryingTheRestOverWithOneLevelEvent()
    {
        List<XPChangeEvent> levelUps = listen<XPChangeEvent>();
        List<RankPointsChangeEvent> rankPoints = listen<RankPointsChangeEvent>();

        UserDBHelper.addXP(60);
        // 60 XP stays under level 2's 100, so no level event is raised.
        Assert.Empty(levelUps);
        // 400 in all: level 2 takes 100, level 3 takes 250, and level 4 would need 450.
        UserDBHelper.addXP(340);
        UserDBHelper.addRankPoints(25);

        // The jump from level 1 to 3 raises two XP events, yet logs a single LEVEL_NEW_GAINED.
        Assert.Equal(2, levelUps.Count);
        Assert.Equal(new[] { "LEVEL_NEW_GAINED" }, loggedEvents());
        Assert.Equal(25, rankPoints.Single().newValue);
        restart();
        // 400 − 100 − 250 leaves 50 carried into level 3.
        Assert.Equal((3, 50, 25), (player().XPLevel, player().XP, player().RankPoints));
    }

    [Fact]
    public void partsRewardsDrawOnlyARankThatAnOpenVehicleNeedsForItsNextLevel()
    {
        // Scout Buggy at level 1 needs rank 1 parts for level 2; Pickup and Hauler at level 7 need
        // rank 3 for level 8. Nothing needs rank 2.
        foreach (int id in new[] { 2, 3 })
        {
            Vehicle v = vehicle(id);
            v.Level = 7;
            save(v);
        }
        // A fixed seed makes the thirty draws of each kind repeatable.
        UnityEngine.Random.InitState(7);

        List<UserDBHelper.RewardData> common = Enumerable.Range(0, 30).Select(i => UserDBHelper.genCommonPartsReward()).ToList();
        List<UserDBHelper.RewardData> special = Enumerable.Range(0, 30).Select(i => UserDBHelper.genSpecialPartsReward()).ToList();

        Assert.All(common, r => Assert.Equal(RewardType.COMMON_PARTS, r.type));
        // Part ids 1 to 3 are the common ranks 1 to 3 and ids 4 to 6 the special ones, so no draw
        // yields rank 2, id 2 or 5.
        Assert.Equal(new[] { 1, 3 }, common.Select(r => r.partTypeId).Distinct().OrderBy(id => id));
        Assert.All(common, r => Assert.InRange(r.qty, 2, 4));
        Assert.All(special, r => Assert.Equal(RewardType.SPECIAL_PARTS, r.type));
        Assert.Equal(new[] { 4, 6 }, special.Select(r => r.partTypeId).Distinct().OrderBy(id => id));
        Assert.All(special, r => Assert.InRange(r.qty, 1, 2));
    }

    [Fact]
    public void aRewardAddsPartsAndUnlocksAVehicleOrACrewOnlyOnce()
    {
        // Each reward reads type, quantity, then part type: 3 of part 1 make 6 + 3 = 9, and 2 of
        // part 4 make 3 + 2 = 5.
        UserDBHelper.applyReward(new UserDBHelper.RewardData(RewardType.COMMON_PARTS, 3, 1));
        UserDBHelper.applyReward(new UserDBHelper.RewardData(RewardType.SPECIAL_PARTS, 2, 4));
        UserDBHelper.RewardData raider = new UserDBHelper.RewardData(RewardType.VEHICLE, 1, 0, 0, 4);
        UserDBHelper.applyReward(raider, true);
        UserDBHelper.applyReward(raider);
        UserDBHelper.RewardData trapper = new UserDBHelper.RewardData(RewardType.CREW, 1, 0, 4);
        UserDBHelper.applyReward(trapper);
        UserDBHelper.applyReward(trapper);

        Assert.Equal((9, 5), (partQty(1), partQty(4)));
        Assert.Equal(new[] { 1, 2, 3, 4 }, GarageDBHelper.getOpenVehiclesData(0, GarageFilter.FilterType.NONE).Select(v => v.BasicVehicleId));
        Assert.Equal(1, vehicle(4).Level);
        Assert.Equal(new[] { 1, 2, 3, 4 }, GarageDBHelper.getOpenCrewData(0).Select(c => c.BasicCrewId));
        // Creating a unit type the player already owns returns -1.
        Assert.Equal(-1, MapDBHelper.createNewVehicleOfType(4));
        Assert.Equal(-1, MapDBHelper.createNewCrewOfType(4));

        Amplitude.LoggedEvent unlocked = Amplitude.Instance.loggedEvents.Single(e => e.name == "VEHICLE_UNLOCKED_ITEM_REWARD_NEW");
        Assert.Equal(("Raider", 1, "purchased_chest"), (unlocked.properties["vehicle"], unlocked.properties["rarity"], unlocked.properties["from"]));
        AnalyticsData analytics = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
        // Each of the two unlocks counts once, making four vehicles and four crew members.
        Assert.Equal((4, 4), (analytics.Vehicles_unlocked, analytics.Mercs_unlocked));
    }

    [Fact]
    public void fusingTurnsThreePartsIntoOneOfTheNextRankForItsPrice()
    {
        List<UpdatePartMenuItem> updated = listen<UpdatePartMenuItem>();

        // Three of the six rank 1 parts become one rank 2 part, so the counts go 6 to 3 and 1 to
        // 2, for 50 coins.
        PartsDBHelper.fusePart(0, 1);

        Assert.Equal((3, 2), (partQty(1), partQty(2)));
        Assert.Equal(950, player().SoftCurrency);
        Assert.Equal("fuse", lastLogged("CURRENCY_SOFT_SPENT").properties["reason"]);
        // One update event is raised for each changed part type, the spent one first.
        Assert.Equal(new[] { 1, 2 }, updated.Select(e => e.partTypeId));
    }

    [Fact]
    public void sellingABatchOfPartsPaysItsPriceAndSpendingPartsTakesThem()
    {
        // A batch of part 1 is five parts: 6 become 1 and the sale pays 20 coins.
        PartsDBHelper.sellPart(0, 1);
        PartsDBHelper.spendPart(0, 4, 2);

        Assert.Equal((1, 1), (partQty(1), partQty(4)));
        Assert.Equal(1020, player().SoftCurrency);
        Assert.Equal("sell_parts", lastLogged("CURRENCY_SOFT_RECEIVED").properties["reason"]);
    }

    [Fact]
    public void partsRefuseTheHighestRankTooFewPartsAndTooLittleSoftCurrencyChangingNothing()
    {
        // Part 3 is the top common rank; part 2 holds only 1 of the 3 a fuse takes.
        Assert.Equal("Can't fuse part of higest rank.", Assert.Throws<Exception>(() => PartsDBHelper.fusePart(0, 3)).Message);
        Assert.Equal("Too low number of parts to fuse", Assert.Throws<Exception>(() => PartsDBHelper.fusePart(0, 2)).Message);
        // Part 4 holds 3, under a batch of 5 to sell, and under the 4 asked to spend.
        Assert.Throws<Exception>(() => PartsDBHelper.sellPart(0, 4));
        Assert.Throws<Exception>(() => PartsDBHelper.spendPart(0, 4, 4));
        // 49 coins are under the fuse's 50 price.
        changePlayer(user => user.SoftCurrency = 49);
        Assert.Equal("Not enough soft currency", Assert.Throws<Exception>(() => PartsDBHelper.fusePart(0, 1)).Message);

        // After restart every count is as seeded, so each refusal changed nothing; only the
        // balance set to 49 stays.
        restart();
        Assert.Equal(new[] { 6, 1, 0, 3 }, new[] { partQty(1), partQty(2), partQty(3), partQty(4) });
        Assert.Equal(49, player().SoftCurrency);
    }

    /// <summary>
    /// 95 minutes cost 9, 9.5 rounded down; 5 minutes still cost the lower bound of 1; 2000 minutes
    /// stop at the upper bound of 100 instead of 200.
    /// </summary>
    [Theory]
    [InlineData(95, 9)]
    [InlineData(5, 1)]
    [InlineData(2000, 100)]
    public void skippingATimerCostsOneHardCurrencyPerTenMinutesWithinTheConfiguredBounds(int minutes, int price)
    {
        Assert.Equal(price, GameCurrencyCalculator.getHardCurrencyValueForSkipTimer(TimeSpan.FromMinutes(minutes)));
    }
}
