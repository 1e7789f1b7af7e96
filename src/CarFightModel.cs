using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State of the running car fight. At its start the rival's convoy drives out on the defending side;
/// a destroyed junction wins it, the session time running out or the loss of every player vehicle
/// loses it. The end saves the result and loads the road view again.
/// </summary>
public class CarFightModel : MonoBehaviour
{
    public enum GameStatus
    {
        IN_PROGRESS,
        ATTACK_WIN,
        DEFENSE_WIN,
    }

    /// <summary>
    /// The rival user that the road view hands on to the fight (a bot's UserId for a bot).
    /// </summary>
    public static int rivalUserId = -1;

    [SerializeField]
    private GameStatus m_gameStatus = GameStatus.IN_PROGRESS;

    [SerializeField]
    private UnitCreator m_unitCreator = null;

    /// <summary>
    /// Where the rival's vehicles drive, by their convoy slot.
    /// </summary>
    [SerializeField]
    private List<Transform> m_defensePoints = new List<Transform>();

    private float m_timeLeft;
    private int m_destroyedRivalVehicles;
    private int m_destroyedJunctions;
    private List<int> m_foughtVehicleIds = new List<int>();
    private List<int> m_foughtCrewIds = new List<int>();
    private List<int> m_destroyedVehicleIds = new List<int>();

    /// <summary>
    /// Whether the fight still runs or which side has won.
    /// </summary>
    public GameStatus gameStatus
    {
        get { return m_gameStatus; }
        set { m_gameStatus = value; }
    }

    /// <summary>
    /// How many player vehicles the hand holds for the fight; the fight is lost when as many are
    /// destroyed.
    /// </summary>
    public int playerVehiclesCount { get; set; }

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<JunctionDestroyedEvent>(onJunctionDestroyed);
        EventManager.Instance.AddListener<JunctionDestroyedEvent>(onJunctionDestroyed);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<JunctionDestroyedEvent>(onJunctionDestroyed);
    }

    private void Start()
    {
        m_timeLeft = ConfigDBHelper.CarFight_SessionTime;
        GameAnalyticsController.startCarFight();

        Convoy convoy = DBProvider.instance<I_GarageDBProvider>().getConvoyForUserWithId(0, rivalUserId);
        foreach (ConvoyData.SlotData slot in JsonUtility.FromJson<ConvoyData>(convoy.ConvoyData).vehicleIdElements)
        {
            if (slot.elementId == -1)
            {
                continue;
            }
            GameObject unit = m_unitCreator.createUnitFromDB(rivalUserId, slot.elementId, TeamType.DEFENSE);
            unit.GetComponent<HealthController>().destroyedEvent += () => m_destroyedRivalVehicles++;
            Vector3 point = m_defensePoints[slot.possibleSlotId].position;
            unit.GetComponent<VehicleBehavior>().launch(point, point);
        }
    }

    /// <summary>
    /// A player vehicle (with its crew member, or -1) has joined the fight.
    /// </summary>
    public void addPlayerVehicle(VehicleBehavior vehicle, int crewId)
    {
        int vehicleId = vehicle.vehicleId;
        m_foughtVehicleIds.Add(vehicleId);
        if (crewId != -1)
        {
            m_foughtCrewIds.Add(crewId);
        }
        vehicle.GetComponent<HealthController>().destroyedEvent += () => onPlayerVehicleDestroyed(vehicleId);
    }

    private void onPlayerVehicleDestroyed(int vehicleId)
    {
        m_destroyedVehicleIds.Add(vehicleId);
        if (m_destroyedVehicleIds.Count == playerVehiclesCount)
        {
            finishFight(GameStatus.DEFENSE_WIN, GameFinishEvent.GameFinishReason.VEHICLES_DESTROYED);
        }
    }

    private void onJunctionDestroyed(JunctionDestroyedEvent e)
    {
        m_destroyedJunctions++;
        finishFight(GameStatus.ATTACK_WIN, GameFinishEvent.GameFinishReason.JUNCTION_DESTROYED);
    }

    private void Update()
    {
        if (m_gameStatus != GameStatus.IN_PROGRESS)
        {
            return;
        }
        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft <= 0f)
        {
            finishFight(GameStatus.DEFENSE_WIN, GameFinishEvent.GameFinishReason.TIMEIS_OUT);
        }
    }

    /// <summary>
    /// Ends the fight once: the status is set, the result saved, GameFinishEvent raised and the road
    /// view loaded.
    /// </summary>
    private void finishFight(GameStatus status, GameFinishEvent.GameFinishReason reason)
    {
        if (m_gameStatus != GameStatus.IN_PROGRESS)
        {
            return;
        }
        m_gameStatus = status;
        saveResult();
        EventManager.Instance.Raise(new GameFinishEvent(status, reason));
        LoadScene.loadSceneStatic(LoadScene.GameScenes.RIVAL_SCOUT);
    }

    /// <summary>
    /// Soft currency for each destroyed rival vehicle and junction. On a win: rank points, each wagon's
    /// cargo (a share of the base quantity, plus the speed bonus by the share of time left) and a
    /// victory for each vehicle and crew member that fought. A player vehicle destroyed is broken
    /// for the recover time.
    /// </summary>
    private void saveResult()
    {
        GameAnalyticsController.gainedReasonType = GameAnalyticsController.GainedReasonType.ATTACK_REWARD;
        UserDBHelper.addSoftCurrency(m_destroyedRivalVehicles * ConfigDBHelper.CarFight_SoftCurrencyPerVehicle
            + m_destroyedJunctions * ConfigDBHelper.CarFight_SoftCurrencyPerJunction);
        I_GarageDBProvider garage = DBProvider.instance<I_GarageDBProvider>();
        if (m_gameStatus == GameStatus.ATTACK_WIN)
        {
            UserDBHelper.addRankPoints(ConfigDBHelper.CarFight_RankPointsReward);
            saveWagonsCargo();
            foreach (int vehicleId in m_foughtVehicleIds)
            {
                Vehicle vehicle = garage.getUserVehicleWithId(0, vehicleId);
                vehicle.VictoriesCount++;
                DBProvider.instance<I_DBProvider>().updateRowValue(vehicle);
            }
            foreach (int crewId in m_foughtCrewIds)
            {
                Crew crew = garage.getCrewForUserWithId(crewId, 0);
                crew.VictoriesCount++;
                DBProvider.instance<I_DBProvider>().updateRowValue(crew);
            }
        }
        foreach (int vehicleId in m_destroyedVehicleIds)
        {
            Vehicle vehicle = garage.getUserVehicleWithId(0, vehicleId);
            vehicle.IsBroken = 1;
            vehicle.RecoverFinishTime = DateTime.Now.AddMinutes(ConfigDBHelper.CarFight_RecoverTimeMin).ToBinary();
            DBProvider.instance<I_DBProvider>().updateRowValue(vehicle);
        }
    }

    /// <summary>
    /// The rival bot on the player's road carries one wagon for each of its cargo types.
    /// </summary>
    private void saveWagonsCargo()
    {
        User player = UserDBHelper.getPlayerData();
        Bot bot = MapDBHelper.findBotsOnRoad(player.LocationId, player.DestinationId).Find(x => x.UserId == rivalUserId);
        if (bot == null)
        {
            return;
        }
        float[] resourcePerWagon = ConfigDBHelper.CarFight_ResourcePerWagon;
        float speedBonus = ConfigDBHelper.CarFight_SpeedBonusResources * m_timeLeft / ConfigDBHelper.CarFight_SessionTime;
        string[] cargoTypes = bot.CargoTypes.Split(',');
        for (int i = 0; i < cargoTypes.Length; i++)
        {
            ResourceType type = (ResourceType)int.Parse(cargoTypes[i]);
            int qty = Mathf.RoundToInt(ConfigDBHelper.CarFight_BaseWagonResourceQty * resourcePerWagon[i] + speedBonus);
            UserDBHelper.addResourceValue(type, qty);
            GameAnalyticsController.cargoResourceGained(type, GameAnalyticsController.ResourceGainReason.CARFIGHT_REWARD, qty);
        }
    }
}
