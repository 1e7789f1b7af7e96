using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The road view (RivalScout scene): drives the convoy along its road until it arrives, shows the
/// rival convoys on the road, and starts a car fight against the selected one, or arrives at once
/// for hard currency.
/// </summary>
public class RivalScoutController : MonoBehaviour
{
    [SerializeField]
    private RivalConvoyView m_rivalConvoyPrefab;

    [SerializeField]
    private Transform m_rivalsLayout;

    [SerializeField]
    private GameObject m_attackButton;

    private int m_selectedRivalUserId = -1;

    /// <summary>
    /// One rival convoy for each rival user on the road; a bot's convoy stands at its spot in
    /// MapDBHelper.rivalPositions.
    /// </summary>
    private void Start()
    {
        User user = UserDBHelper.getPlayerData();
        List<Bot> bots = MapDBHelper.findBotsOnRoad(user.LocationId, user.DestinationId);
        foreach (User rival in MapDBHelper.findUsersOnRoad(user.LocationId, user.DestinationId))
        {
            if (rival.Id == user.Id)
            {
                continue;
            }
            RivalConvoyView view = Instantiate(m_rivalConvoyPrefab, m_rivalsLayout);
            view.init(this, rival.Id);
            Bot bot = bots.Find(item => item.UserId == rival.Id);
            if (bot != null)
            {
                view.transform.localPosition = MapDBHelper.rivalPositions[bot.Id];
            }
        }
    }

    /// <summary>
    /// While the player has a destination, Position grows by one every Convoy_MovePeriod seconds
    /// (counted in MapDBHelper.positionDeltaTime); at the road's GasCost the convoy arrives and the
    /// Map opens.
    /// </summary>
    private void Update()
    {
        User user = UserDBHelper.getPlayerData();
        if (user.DestinationId == -1)
        {
            return;
        }
        MapDBHelper.positionDeltaTime += Time.deltaTime;
        float movePeriod = ConfigDBHelper.Convoy_MovePeriod;
        if (MapDBHelper.positionDeltaTime < movePeriod)
        {
            return;
        }
        MapDBHelper.positionDeltaTime -= movePeriod;
        user.Position++;
        MapDBHelper.updateUser(user);
        EventManager.Instance.Raise(new ConvoyPositionChanged(user.LocationId, user.DestinationId));
        if (user.Position >= MapDBHelper.findRoad(user.LocationId, user.DestinationId).GasCost)
        {
            MapDBHelper.reachDestination();
            LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);
        }
    }

    /// <summary>
    /// Called by a tapped rival convoy: it becomes the rival to attack, and the attack button shows.
    /// </summary>
    public void selectRival(int rivalUserId)
    {
        m_selectedRivalUserId = rivalUserId;
        m_attackButton.SetActive(true);
    }

    /// <summary>
    /// Button hook: hands the selected rival on to the car fight and opens it.
    /// </summary>
    public void attack()
    {
        EventManager.Instance.Raise(new TutorialEvents.StartCarFightFromScoutView());
        CarFightModel.rivalUserId = m_selectedRivalUserId;
        LoadScene.loadSceneStatic(LoadScene.GameScenes.CAR_FIGHT);
    }

    /// <summary>
    /// Button hook: arrives at once, paying hard currency for the gas left, and opens the Map; when
    /// the player is short it is refused and nothing changes.
    /// </summary>
    public void arriveNow()
    {
        if (MapDBHelper.tryToSkipRoad())
        {
            LoadScene.loadSceneStatic(LoadScene.GameScenes.MAP);
        }
    }
}
