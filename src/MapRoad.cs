using SQLite4Unity3d;

/// <summary>
/// An undirected road between two map points, with its gas cost and hostility.
/// </summary>
public class MapRoad
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int FirstLocationId { get; set; }
    public int SecondLocationId { get; set; }
    public int GasCost { get; set; }
    public float Hostility { get; set; }
}
