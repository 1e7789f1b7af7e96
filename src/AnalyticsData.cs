/*
 * Maps one SQLite table of analytics counters. AnalyticsGeneralParamsCollector reads this row,
 * gives it a Uuid if it has none, and writes it back with updateRowValue. It then copies most of
 * these columns into the general params sent with each event.
 */
using SQLite4Unity3d;

/// <summary>
/// The single row of analytics counters. An empty Uuid marks a first launch. Last_time_login is a
/// DateTime.ToBinary value, Shop_last_puchase_time DateTime ticks.
/// </summary>
public class AnalyticsData
{
    /// <summary>
    /// SQLite assigns Id on insert.
    /// </summary>
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string Uuid { get; set; }

    public int Session { get; set; }
    public int Days_after_install { get; set; }
    public long Last_time_login { get; set; }
    /// <summary>
    /// Stored in seconds: the collector adds the whole seconds since resetTotalTimePlayed. For
    /// example, 600 stored plus 45 elapsed reports 645.
    /// </summary>
    public int Total_time_played { get; set; }

    public int Current_free_soft { get; set; }
    public int Current_paid_soft { get; set; }
    public int Current_free_hard { get; set; }
    public int Current_paid_hard { get; set; }
    public int Total_soft_got { get; set; }
    public int Total_free_soft_got { get; set; }
    public int Total_paid_soft_got { get; set; }
    public int Total_soft_spent { get; set; }
    public int Total_hard_got { get; set; }
    public int Total_free_hard_got { get; set; }
    public int Total_paid_hard_got { get; set; }
    public int Total_hard_spent { get; set; }

    public int Number_of_purchases { get; set; }
    public int Number_of_soft_purchases { get; set; }
    public int Number_of_hard_purchases { get; set; }
    public float Money_spent { get; set; }
    public long Shop_last_puchase_time { get; set; }
    public float Shop_last_purchase_price_usd { get; set; }

    public int Total_attacks { get; set; }
    public int Total_defeats { get; set; }
    public int Mission_attack_counter { get; set; }
    public int Mission_defense_counter { get; set; }
    public int Missions_completed { get; set; }

    public int Vehicles_unlocked { get; set; }
    public int Mercs_unlocked { get; set; }
    /// <summary>
    /// Copied unchanged as the "vehicles_in_convoy" param.
    /// </summary>
    public string Vehicles_in_convoy { get; set; }
}
