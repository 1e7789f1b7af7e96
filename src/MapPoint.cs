using SQLite4Unity3d;

/// <summary>
/// A location of the map. Its Id is the location id every other map row refers to.
/// </summary>
public class MapPoint
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string LocationName { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
    public float Hostility { get; set; }
}
