using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Marks a location as a gas station; Id is generated.
/// </summary>
public class GasStation
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int LocationId { get; set; }
}
