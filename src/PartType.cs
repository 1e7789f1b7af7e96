using SQLite4Unity3d;

/// <summary>
/// A kind of part. Id matches PartTypeId; SubTypeId 1 is a common part and 2 a special one.
/// FusePartTypeId is the part a fuse makes, -1 for the highest rank.
/// </summary>
public class PartType
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int SubTypeId { get; set; }
    public int Rank { get; set; }
    public int Price { get; set; }
    public int FusePartTypeId { get; set; }
    public int FusePrice { get; set; }
}
