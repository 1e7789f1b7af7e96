using SQLite4Unity3d;

/// <summary>
/// One crew row per user. IsBroken and IsUpgraded are int columns, not bool.
/// </summary>
public class Crew
{

    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int UserId { get; set; }

    public int BasicCrewId { get; set; }
    public int Level { get; set; }
    public int IsBroken { get; set; }
    public int IsUpgraded { get; set; }
    public long UpgradeFinishTime { get; set; }
    public int VictoriesCount { get; set; }

}
