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
