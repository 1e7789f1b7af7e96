using SQLite4Unity3d;

/// <summary>
/// Weapon settings. Effect is a JSON object read by EffectsHelper; Range is shown as text.
/// </summary>
public class ShootingSetting
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }

    public int Damage { get; set; }
    public string Range { get; set; }
    public string Effect { get; set; }
}
