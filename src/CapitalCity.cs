using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Capital city row. Reward vehicles are kept in one RewardVehicles string column.
/// </summary>
[System.Serializable]
public class CapitalCity
{
    [AutoIncrement , PrimaryKey]
    public int Id { get; set; }
    public int LocationId { get; set; }
    public string Description { get; set; }
    public int RewardCoins { get; set; }
    public string RewardVehicles { get; set; }
    public long CooldownCounterTimestamp { get; set; }
    public int RequirementType { get; set; }
    public int RequirementQty { get; set; }
}
