using SQLite4Unity3d;

/// <summary>
/// Id is the level; RequiredXP is the XP needed to reach it from the level below.
/// </summary>
public class XPLevel
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int RequiredXP { get; set; }
}
