using SQLite4Unity3d;

/// <summary>
/// Vehicle body stats. IdKey is the generated key and Id a plain column; BodyFilter holds a
/// UnitBodyFilter value.
/// </summary>
public class BasicBody
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int BodyFilter { get; set; }

    public float Health { get; set; }
    public float Speed { get; set; }
    public float BoostSpeed { get; set; }
    public float BumpDamage { get; set; }
    public float BumpCooldown { get; set; }
}
