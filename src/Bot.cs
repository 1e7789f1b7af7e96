using SQLite4Unity3d;

/// <summary>
/// Links a bot's user to a target user. CargoTypes is a single string column.
/// </summary>
public class Bot
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int UserId { get; set; }
    public int TargetUserId { get; set; }

    public string CargoTypes { get; set; }
    public long AimingTimestamp { get; set; }
}
