/*
 * Maps a SQLite table of map areas; Id is a primary key without AutoIncrement, so each insert uses
 * the Id already set on the object.
 */
using SQLite4Unity3d;

public class Area
{
    [PrimaryKey]
    public int Id { get; set; }
    public int CapitalCityId { get; set; }
    public int StartPointId { get; set; }
    public int MinimalLevel { get; set; }
    public string Name { get; set; }
    public bool Hostility { get; set; }
    public int Level { get; set; }
    public int Stars { get; set; }
    public int ResourceType { get; set; }
    public int ResourceQty { get; set; }
}
