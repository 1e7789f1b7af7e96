using SQLite4Unity3d;

/// <summary>
/// A kind of crew member. Configuration is a JSON object (FirePeriod, RepairHPValue, RepairRate).
/// </summary>
public class CrewTypeData
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }

    public string Name { get; set; }
    public int ShootingSettingId { get; set; }
    public string Configuration { get; set; }
}
