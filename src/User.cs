using SQLite4Unity3d;

/// <summary>
/// One player or rival per row; Id 0 is the local player. LocationId, DestinationId and AreaId are
/// -1 when unset, VisitedLocations is a comma list of map point ids, and the Last*Time columns hold
/// DateTime ticks.
/// </summary>
public class User
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int AreaId { get; set; }
    public int LocationId { get; set; }
    public int DestinationId { get; set; }
    public int Position { get; set; }
    public string VisitedLocations { get; set; }

    public int XP { get; set; }
    public int XPLevel { get; set; }
    public int RankPoints { get; set; }
    public int SoftCurrency { get; set; }
    public int HardCurrency { get; set; }

    public int Gas { get; set; }
    public int GasCapacity { get; set; }
    public int CargoStorageCapacity { get; set; }
    public float CargoSafetyLimit { get; set; }

    public float GasDeltaTime { get; set; }
    public float PositionDeltaTime { get; set; }
    public long LastCommandTime { get; set; }
    public long LastBotAimingTime { get; set; }
    public long LastGatchaCollectTime { get; set; }
    public int PaidGatchaBoxCollected { get; set; }
}
