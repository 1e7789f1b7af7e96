using SQLite4Unity3d;

/// <summary>
/// Repair cost per Level and Tier: a soft currency price, or 0 for a hard currency price by time.
/// </summary>
public class VehicleConfigForLevel
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Level { get; set; }
    public int Tier { get; set; }
    public int RepairCost { get; set; }
}
