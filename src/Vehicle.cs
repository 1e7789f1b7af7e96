using SQLite4Unity3d;

/// <summary>
/// One vehicle row per user. IdKey is the generated key; Id is a plain column unique per user.
/// IsBroken and IsUpgraded are int flags, the finish times DateTime.ToBinary values.
/// </summary>
public class Vehicle
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int UserId { get; set; }

    public int BasicVehicleId { get; set; }
    public int Level { get; set; }
    public int IsBroken { get; set; }
    public int IsUpgraded { get; set; }
    public long UpgradeFinishTime { get; set; }
    public long RecoverFinishTime { get; set; }
    public int VictoriesCount { get; set; }
}
