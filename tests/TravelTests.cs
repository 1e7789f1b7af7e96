/*
 * Checks MapDBHelper's travel rules on the seed map with no scene: choosing a road, arriving at
 * once for hard currency, which points are reachable, refuelling, capital requirements and
 * cooldown, and rival spots and aiming. Results are read from the saved player and bots and from
 * events collected by listen, and some tests call restart before reading to show the values were
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Travel on the seed map: area 1 runs from its start (1) by the gas station (2) or the black market
/// (3) to the blockade (4) and the capital Fort Dust (5). The player has 60 gas of 100 and 50 hard
/// currency; rivals 1 and 2 fit the area's level, rival 3 does not.
/// </summary>
public class TravelTests : GameTest
{
    [Fact]
    public void choosingARoadTakesItsGasAndPutsRivalsOnItThenArrivingNowCostsTheGasLeft()
    {
        enterArea(1);
        // Bots 1 to 3 start aimed at the player (user 0) with timestamp 5, so the rival put on the
        // road can be seen losing its aim.
        foreach (int id in new[] { 1, 2, 3 })
        {
            Bot aiming = MapDBHelper.getBotWithId(id);
            aiming.TargetUserId = 0;
            aiming.AimingTimestamp = 5;
            save(aiming);
        }
        List<ConvoyPositionChanged> positions = listen<ConvoyPositionChanged>();
        List<ConvoyMoveStartedEvent> moves = listen<ConvoyMoveStartedEvent>();
        List<ConvoyLocationReachedEvent> reached = listen<ConvoyLocationReachedEvent>();

        // Road 1-3 costs 12 gas: 60 - 12 = 48, and the convoy stays at 1 heading for 3.
        MapDBHelper.setDestination(3);

        Assert.Equal((48, 1, 3), (player().Gas, player().LocationId, player().DestinationId));
        Assert.Equal((1, 3), (positions.Single().locationId, positions.Single().destinationId));
        Assert.Equal((1, 3), (moves.Single().locationId, moves.Single().destinationId));
        // Road 1-3 has hostility 1: one rival joins it, and its bot aims at no one.
        Bot rival = MapDBHelper.findBotsOnRoad(1, 3).Single();
        Assert.Contains(rival.UserId, new[] { 1, 2 });
        Assert.Equal((-1, 0L), (rival.TargetUserId, rival.AimingTimestamp));
        // The road's users are the player first, then the rival.
        Assert.Equal(new[] { 0, rival.UserId }, MapDBHelper.findUsersOnRoad(1, 3).Select(u => u.Id));

        // At position 5 the 12-gas road has 7 left; arriving now costs 7 hard currency, 50 - 7 =
        // 43.
        changePlayer(user => user.Position = 5);
        Assert.True(MapDBHelper.tryToSkipRoad());

        Assert.Equal((3, -1, 43), (player().LocationId, player().DestinationId, player().HardCurrency));
        Assert.True(MapDBHelper.isLocationVisited(3));
        Assert.False(MapDBHelper.isLocationVisited(2));
        // The last location visited before 3 is 1.
        Assert.Equal(1, UserDBHelper.getLastVisitedLocation());
        Assert.Equal((3, -1), (positions.Last().locationId, positions.Last().destinationId));
        Assert.Equal(3, reached.Single().locationId);
        Assert.Equal("arrive_now", lastLogged("CURRENCY_HARD_SPENT").properties["reason"]);
        // Analytics come in order: trip start, the hard currency spend, trip finish.
        Assert.Equal(new[] { "MISSION_DESTINATION_START", "CURRENCY_HARD_SPENT", "MISSION_DESTINATION_FINISH" }, loggedEvents());
    }

    [Fact]
    public void arrivingNowIsRefusedWhenShortOfHardCurrencyOrNotOnARoad()
    {
        enterArea(1);
        // Not on a road, so there is nothing to skip.
        Assert.False(MapDBHelper.tryToSkipRoad());
        changePlayer(user => user.HardCurrency = 11);
        // At the start of road 1-3 all 12 gas remain, so 11 hard currency is one short.
        MapDBHelper.setDestination(3);

        Assert.False(MapDBHelper.tryToSkipRoad());

        restart();
        // After restart the refused attempt has left the trip and currency as saved.
        Assert.Equal((1, 3, 11), (player().LocationId, player().DestinationId, player().HardCurrency));
    }

    [Fact]
    public void aPointIsReachableOnlyByARoadUpwardWhenNotTravellingAndABlockadeStopsTheWayOn()
    {
        enterArea(1);
        // From 1, points 2 and 3 are one road up; no road leads from 1 to 4.
        Assert.True(MapDBHelper.isReachable(3));
        Assert.True(MapDBHelper.isReachable(2));
        Assert.False(MapDBHelper.isReachable(4));
        MapDBHelper.setDestination(3);
        // While travelling no other point is reachable.
        Assert.False(MapDBHelper.isReachable(2));
        MapDBHelper.tryToSkipRoad();
        Assert.True(MapDBHelper.isReachable(4));
        // At 3, point 4 is up road 3-4; 1 lies lower and no road joins 3 and 5.
        Assert.False(MapDBHelper.isReachable(1));
        Assert.False(MapDBHelper.isReachable(5));

        MapDBHelper.setDestination(4);
        MapDBHelper.tryToSkipRoad();

        // At the blockade only the point it came from would do, and that one lies lower.
        Assert.Equal(3, UserDBHelper.getLastVisitedLocation());
        Assert.NotNull(MapDBHelper.findRoad(4, 5));
        Assert.False(MapDBHelper.isReachable(5));
        Assert.False(MapDBHelper.isReachable(3));
    }

    [Fact]
    public void gasFillsUpToTheTankOnly()
    {
        List<GasQtyChangedEvent> gas = listen<GasQtyChangedEvent>();

        // 60 + 30 = 90; the next 30 fills to the 100 tank yet the event still carries delta 30;
        // refuelling 0 raises no event.
        MapDBHelper.refuelGas(30);
        MapDBHelper.refuelGas(30);
        MapDBHelper.refuelGas(0);

        Assert.Equal(new[] { (90, 30), (100, 30) }, gas.Select(e => (e.gas, e.delta)));
        restart();
        Assert.Equal(100, player().Gas);
    }

    [Fact]
    public void aCityGetsARequirementOnceAndItsVisitStartsACooldown()
    {
        CapitalCity fortDust = MapDBHelper.findCity(5);
        CapitalCity ironhold = MapDBHelper.findCity(7);
        List<LocationDataChanged> changed = listen<LocationDataChanged>();
        long before = DateTime.Now.Ticks;
        MapDBHelper.startCityVisitCooldown(5);

        // Fort Dust's requirement is drawn as type 1 to 3 and a quantity from 100 to 450 in steps
        // of 50; finding it again gives the same pair, while Ironhold keeps 2 and 200.
        Assert.InRange(fortDust.RequirementType, 1, 3);
        Assert.InRange(fortDust.RequirementQty, 100, 450);
        Assert.Equal(0, fortDust.RequirementQty % 50);
        CapitalCity again = MapDBHelper.findCity(5);
        Assert.Equal((fortDust.RequirementType, fortDust.RequirementQty), (again.RequirementType, again.RequirementQty));
        Assert.Equal((2, 200), (ironhold.RequirementType, ironhold.RequirementQty));
        // The cooldown timestamp falls between before and now, and a single LocationDataChanged
        // names city 5.
        Assert.InRange(again.CooldownCounterTimestamp, before, DateTime.Now.Ticks);
        Assert.Equal(5, changed.Single().locationId);
        // Point 3's camera location is the negative of its place at (2, 4).
        Assert.Equal(new Vector2(-2f, -4f), UserDBHelper.calcCameraLocation(3));
    }

    [Fact]
    public void rivalsOnTheRoadGetSpotsBesideItAndEachCanAimAtTheConvoyOnce()
    {
        enterArea(1);
        MapDBHelper.setDestination(2);

        // Road 1-2 has hostility 2, so both fitting rivals are on it.
        Dictionary<int, Vector2> spots = MapDBHelper.rivalPositions;
        // Both fitting rivals get spots with |x| from 1 to 2 and y from 3 to 13, at least 2 apart.
        Assert.Equal(new[] { 1, 2 }, spots.Keys.OrderBy(id => id));
        Assert.All(spots.Values, spot => Assert.InRange(Math.Abs(spot.x), 1f, 2f));
        Assert.All(spots.Values, spot => Assert.InRange(spot.y, 3f, 13f));
        Assert.True((spots[1] - spots[2]).magnitude >= 2f);

        List<MapDBHelper.BotUpdatedEvent> aimed = listen<MapDBHelper.BotUpdatedEvent>();
        // Three aim calls raise only two events, one per rival, so a bot already aiming is not
        // picked again.
        for (int i = 0; i < 3; i++)
        {
            MapDBHelper.aimRandomBotToUser(0, 1, 2, 30f);
        }

        Assert.Equal(new[] { 1, 2 }, aimed.Select(e => e.botId).OrderBy(id => id));
        Assert.All(aimed, e => Assert.Equal(0, e.targetUserId));
        Bot bot = MapDBHelper.getBotWithId(1);
        Assert.Equal(0, bot.TargetUserId);
        // The aim time lies 25 to 30 seconds ahead, within the 30f passed in.
        Assert.InRange(new DateTime(bot.AimingTimestamp) - DateTime.Now, TimeSpan.FromSeconds(25), TimeSpan.FromSeconds(30));
    }
}
