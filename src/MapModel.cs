using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The map scene's data: the defense log of fights fought while the player was away, with its
/// totals.
/// </summary>
public class MapModel : MonoBehaviour
{
    private List<FightEvent> m_defenseLog;

    /// <summary>
    /// Setting the log raises DefenseLogInitializedEvent.
    /// </summary>
    public List<FightEvent> defenseLog
    {
        get { return m_defenseLog; }
        set
        {
            m_defenseLog = value;
            EventManager.Instance.Raise(new DefenseLogInitializedEvent());
        }
    }

    /// <summary>
    /// The attacks on the convoy since the player's last command: one a whole Defense_TimeFrameSec,
    /// Defense_MaxFrameQty at most, each won by Defense_BaseWinChance plus
    /// Defense_WinChanceLevelFactor a player level. A win earns Defense_BaseCoinsQty coins; a defeat
    /// loses Defense_BaseCargoAmount of each cargo carried, or what is left of it.
    /// </summary>
    private void Start()
    {
        User user = UserDBHelper.getPlayerData();
        double secondsAway = System.TimeSpan.FromTicks(System.DateTime.Now.Ticks - user.LastCommandTime).TotalSeconds;
        int fightQty = (int)System.Math.Min(secondsAway / ConfigDBHelper.Defense_TimeFrameSec, ConfigDBHelper.Defense_MaxFrameQty);
        float winChance = ConfigDBHelper.Defense_BaseWinChance + ConfigDBHelper.Defense_WinChanceLevelFactor * user.XPLevel;
        List<FightEvent> log = new List<FightEvent>();
        for (int i = 0; i < fightQty; i++)
        {
            FightEvent fight = new FightEvent { result = FightEvent.Result.DEFEAT };
            if (Random.Range(0f, 1f) < winChance)
            {
                fight.result = FightEvent.Result.WIN;
                fight.coins = ConfigDBHelper.Defense_BaseCoinsQty;
                GameAnalyticsController.gainedReasonType = GameAnalyticsController.GainedReasonType.DEFENSE_REWARD;
                UserDBHelper.addSoftCurrency(fight.coins);
            }
            else
            {
                foreach (KeyValuePair<ResourceType, int> cargo in UserDBHelper.getResources().Where(c => c.Value > 0))
                {
                    int lost = Mathf.Min(cargo.Value, ConfigDBHelper.Defense_BaseCargoAmount);
                    UserDBHelper.spendResource(cargo.Key, lost);
                    fight.cargo[cargo.Key] = -lost;
                }
            }
            log.Add(fight);
        }
        if (fightQty > 0)
        {
            // Saving stamps LastCommandTime, so the same time away is not fought again.
            UserDBHelper.updatePlayer(user);
            GameAnalyticsController.defenseLog(fightQty);
        }
        defenseLog = log;
    }

    public int calcEventQty(FightEvent.Result result)
    {
        return m_defenseLog.Count(e => e.result == result);
    }

    /// <summary>
    /// Net coins over the log: gains minus losses.
    /// </summary>
    public int calcCoinsSum()
    {
        return m_defenseLog.Sum(e => e.coins);
    }

    /// <summary>
    /// Net amount of one cargo resource over the log; a fight without that resource counts 0.
    /// </summary>
    public int calcCargoSum(ResourceType type)
    {
        return m_defenseLog.Sum(e => e.cargo.TryGetValue(type, out int value) ? value : 0);
    }
}
