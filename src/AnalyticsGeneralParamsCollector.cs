using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers the general parameters sent as user properties with every analytics event, from the
/// analytics row and the player. The row is read again only after isChanged is set.
/// </summary>
public class AnalyticsGeneralParamsCollector : MonoBehaviour
{
    public static bool isChanged = true;

    private static Dictionary<string, object> m_generalParams;
    private static DateTime m_totalTimePlayedStart = DateTime.Now;

    /// <summary>
    /// The first call on a new install gives the player a Uuid, which marks later launches as not
    /// the first.
    /// </summary>
    public static Dictionary<string, object> getGeneralParams()
    {
        if (isChanged)
        {
            AnalyticsData data = DBProvider.instance<I_UserDBProvider>().getAnalyticsData();
            if (string.IsNullOrEmpty(data.Uuid))
            {
                data.Uuid = Guid.NewGuid().ToString();
                DBProvider.instance<I_DBProvider>().updateRowValue(data);
            }

            User user = UserDBHelper.getPlayerData();
            m_generalParams = new Dictionary<string, object>();
            m_generalParams["uuid"] = data.Uuid;
            m_generalParams["level"] = user.XPLevel;
            m_generalParams["soft_currency"] = user.SoftCurrency;
            m_generalParams["hard_currency"] = user.HardCurrency;
            m_generalParams["session"] = data.Session;
            m_generalParams["days_after_install"] = data.Days_after_install;
            m_generalParams["total_time_played"] = data.Total_time_played;
            m_generalParams["money_spent"] = data.Money_spent;
            m_generalParams["number_of_purchases"] = data.Number_of_purchases;
            m_generalParams["total_soft_got"] = data.Total_soft_got;
            m_generalParams["total_hard_got"] = data.Total_hard_got;
            m_generalParams["total_soft_spent"] = data.Total_soft_spent;
            m_generalParams["total_hard_spent"] = data.Total_hard_spent;
            m_generalParams["current_free_soft"] = data.Current_free_soft;
            m_generalParams["current_paid_soft"] = data.Current_paid_soft;
            m_generalParams["current_free_hard"] = data.Current_free_hard;
            m_generalParams["current_paid_hard"] = data.Current_paid_hard;
            m_generalParams["total_attacks"] = data.Total_attacks;
            m_generalParams["total_defeats"] = data.Total_defeats;
            m_generalParams["missions_completed"] = data.Missions_completed;
            m_generalParams["vehicles_unlocked"] = data.Vehicles_unlocked;
            m_generalParams["mercs_unlocked"] = data.Mercs_unlocked;
            m_generalParams["vehicles_in_convoy"] = data.Vehicles_in_convoy;
            isChanged = false;
        }

        // Time played counts the stored total plus the time since it was last stored.
        Dictionary<string, object> result = new Dictionary<string, object>(m_generalParams);
        result["total_time_played"] = (int)m_generalParams["total_time_played"] + (int)(DateTime.Now - m_totalTimePlayedStart).TotalSeconds;
        return result;
    }

    /// <summary>
    /// Called once the time played so far is stored in the analytics row.
    /// </summary>
    public static void resetTotalTimePlayed()
    {
        m_totalTimePlayedStart = DateTime.Now;
    }
}
