using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Pairs a requirement type and amount with a reward type and amount.
/// </summary>
public class CurrencyExchangeItem 
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string Name { get; set; }
    public int RequirementType{ get; set; }
    public int RequirementAmount{ get; set; }
    public int RewardType{ get; set; }
    public int RewardAmount{ get; set; }
}
