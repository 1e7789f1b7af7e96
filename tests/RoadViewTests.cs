/*
 * Runs the road view on road 1-2 with its scene controller built in code, and checks timed
 * movement and arrival, picking a rival before a car fight, and paying hard currency to arrive at
 * once. The constructor starts the trip through MapDBHelper.setDestination, so each test begins on
 * a fresh trip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The road view (RivalScout scene) on the road from the start of area 1 (point 1) to the gas
/// station (2): gas cost 10, two rivals, a move period of 2 s. The road is taken as the Map's Go
/// takes it.
/// </summary>
public class RoadViewTests : GameTest
{
    private readonly GameObject m_rivals;
    private readonly tk2dUIItem m_attackButton;
    private readonly tk2dUIItem m_arriveNowButton;

    public RoadViewTests()
    {
        changePlayer(user => { user.AreaId = 1; user.LocationId = 1; });
        MapDBHelper.setDestination(2);

        GameObject rivalPrefab = child(inactive("prefabs"), "RivalConvoy");
        button(rivalPrefab, rivalPrefab, "onClick");
        // The scene object stays inactive until its fields are set, so the controller's Awake and
        // OnEnable see them.
        GameObject scene = inactive("RivalScout");
        m_rivals = child(scene, "Rivals");
        RivalScoutController controller = scene.AddComponent<RivalScoutController>();
        // The attack button starts on an inactive object; its click, sent to the scene, is refused
        // until a rival is picked.
        m_attackButton = button(inactive("AttackButton"), scene, "attack");
        m_arriveNowButton = button(new GameObject("ArriveNowButton"), scene, "arriveNow");
        set(controller, "m_rivalConvoyPrefab", rivalPrefab.AddComponent<RivalConvoyView>());
        set(controller, "m_rivalsLayout", m_rivals.transform);
        set(controller, "m_attackButton", m_attackButton.gameObject);
        scene.SetActive(true);
    }

    [Fact]
    public void theConvoyMovesOneStepEachMovePeriodAndArrivesAtTheRoadsGasCost()
    {
        List<ConvoyPositionChanged> positions = listen<ConvoyPositionChanged>();

        // 19 ticks of 1f with a 2 s period make 9 steps: position 9 of the 10 gas cost, one
        // position event per step, and no scene change yet.
        tick(19, 1f);

        Assert.Equal((1, 2, 9), (player().LocationId, player().DestinationId, player().Position));
        Assert.Equal(9, positions.Count);
        Assert.Equal("Init", SceneManager.GetActiveScene().name);

        // The 20th second makes step 10, the gas cost: the convoy arrives at 2, position returns
        // to 0, point 2 is visited, the 50 hard currency is untouched and Map loads.
        tick(1, 1f);

        User user = player();
        Assert.Equal((2, -1, 0), (user.LocationId, user.DestinationId, user.Position));
        Assert.True(MapDBHelper.isLocationVisited(2));
        Assert.Equal((2, -1), (positions.Last().locationId, positions.Last().destinationId));
        Assert.Equal(50, user.HardCurrency);
        Assert.Contains("MISSION_DESTINATION_FINISH", loggedEvents());
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void tappingARivalThenAttackOpensTheCarFightAgainstItAndMovesTheTutorialOn()
    {
        PlayerPrefs.SetInt("CURRENT_TUTORIAL_PART", 10);
        new GameObject("TutorialManager").AddComponent<TutorialManager>();
        tick();

        List<Transform> rivals = m_rivals.transform.Cast<Transform>().ToList();
        Dictionary<int, Vector2> spots = MapDBHelper.rivalPositions;
        // Rivals are laid out in id order at the spots rivalPositions gives.
        Assert.Equal(new Vector3[] { spots[1], spots[2] }, rivals.Select(rival => rival.localPosition));
        Assert.False(m_attackButton.simulateClick());

        // Tapping rival 2 selects it and moves the tutorial to 11; Attack then opens CarFight
        // against user 2 and moves it to 12.
        Assert.True(rivals[1].GetComponent<tk2dUIItem>().simulateClick());
        Assert.Equal(11, PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0));
        Assert.True(m_attackButton.simulateClick());

        Assert.Equal(12, PlayerPrefs.GetInt("CURRENT_TUTORIAL_PART", 0));
        Assert.Equal(2, CarFightModel.rivalUserId);
        Assert.Equal("CarFight", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void arrivingNowIsRefusedWhenShortAndOtherwiseSpendsHardCurrencyForTheGasLeft()
    {
        changePlayer(user => user.HardCurrency = 5);
        // Eight seconds give position 4, leaving 10 - 4 = 6 gas, priced at 6 hard currency, so 5
        // is short.
        tick(8, 1f);

        // The click is accepted but nothing moves.
        Assert.True(m_arriveNowButton.simulateClick());

        Assert.Equal((1, 2, 4, 5), (player().LocationId, player().DestinationId, player().Position, player().HardCurrency));
        Assert.Equal("Init", SceneManager.GetActiveScene().name);

        // With exactly 6 the convoy arrives and hard currency drops to 0.
        changePlayer(user => user.HardCurrency = 6);
        m_arriveNowButton.simulateClick();

        Assert.Equal((2, -1, 0, 0), (player().LocationId, player().DestinationId, player().Position, player().HardCurrency));
        Assert.Equal("arrive_now", lastLogged("CURRENCY_HARD_SPENT").properties["reason"]);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }
}
