using SQLite4Unity3d;

/// <summary>
/// IdKey is the generated row key; Id is a plain column.
/// </summary>
public class BasicGun
{
    [PrimaryKey, AutoIncrement]
    public int IdKey { get; set; }
    public int Id { get; set; }

    public int ShootingSettingId { get; set; }
    public string Name { get; set; }
    public float RotatePeriod { get; set; }
    public float FirePeriod { get; set; }
}
