using SQLite4Unity3d;

/// <summary>
/// IdKey is generated; Id and UserId are plain columns, and convoy contents are one string.
/// </summary>
public class Convoy
{


    [PrimaryKey, AutoIncrement]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int UserId { get; set; }
 
    public string ConvoyData { get; set; }

}
