using SQLite4Unity3d;

/// <summary>
/// How many parts of one part type a user holds.
/// </summary>
public class Part
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int UserId { get; set; }
    public int PartTypeId { get; set; }
    public int Qty { get; set; }
}
