/// <summary>
/// One vehicle as the garage shows it: the user's Vehicle row flattened together with its
/// BasicVehicle, BasicGun, BasicBody and ShootingSetting rows by the initWith* methods.
/// </summary>
public class VehicleUnion
{
    /// <summary>
    /// Id is the Vehicle row's Id column, which the Vehicle model describes as unique per user; the
    /// generated IdKey is never copied, so a union cannot name its row by that key.
    /// </summary>
    public int Id { get; set; }
    public int UserId { get; set; }
    public int BasicVehicleId { get; set; }
    public int Level { get; set; }
    /// <summary>
    /// IsBroken and IsUpgraded stay int flags and the two finish times stay DateTime.ToBinary
    /// values, copied from the Vehicle row without conversion.
    /// </summary>
    public int IsBroken { get; set; }
    public int IsUpgraded { get; set; }
    public long UpgradeFinishTime { get; set; }
    public long RecoverFinishTime { get; set; }
    public int VictoriesCount { get; set; }

    /// <summary>
    /// Set only by initWithBasicVehicle; until it runs, these keep their defaults (0 or null).
    /// </summary>
    public int Tier { get; set; }
    public int GunTypeId { get; set; }
    public int BasicBodyId { get; set; }
    public string Name { get; set; }
    public string SpecialData { get; set; }
    public string AIBHTName { get; set; }
    public int VehicleLevelModifiersId { get; set; }
    public string Description { get; set; }

    /// <summary>
    /// ShootingSettingId and FirePeriod come from initWithBasicGun; ShootingSettings below is
    /// filled separately by initWithShootingSettingData.
    /// </summary>
    public int ShootingSettingId { get; set; }
    public float FirePeriod { get; set; }

    /// <summary>
    /// Set only by initWithBasicBody, so stats read before that call are 0.
    /// </summary>
    public float Health { get; set; }
    public float Speed { get; set; }
    public float BoostSpeed { get; set; }
    public float BumpDamage { get; set; }
    public float BumpCooldown { get; set; }

    public ShootingSetting ShootingSettings { get; set; }

    /// <summary>
    /// Each initWith* method writes only its own group of properties, so the five calls may run in
    /// any order; a group whose method is never called keeps its defaults.
    /// </summary>
    public void initWithVehicle(Vehicle v)
    {
        Id = v.Id;
        UserId = v.UserId;
        BasicVehicleId = v.BasicVehicleId;
        Level = v.Level;
        IsBroken = v.IsBroken;
        IsUpgraded = v.IsUpgraded;
        UpgradeFinishTime = v.UpgradeFinishTime;
        RecoverFinishTime = v.RecoverFinishTime;
        VictoriesCount = v.VictoriesCount;
    }

    /// <summary>
    /// Leaves Id and BasicVehicleId alone: they come from the user's Vehicle row.
    /// </summary>
    public void initWithBasicVehicle(BasicVehicle v)
    {
        Tier = v.Tier;
        GunTypeId = v.GunTypeId;
        BasicBodyId = v.BasicBodyId;
        Name = v.Name;
        SpecialData = v.SpecialData;
        AIBHTName = v.AIBHTName;
        VehicleLevelModifiersId = v.VehicleLevelModifiersId;
        Description = v.Description;
    }

    public void initWithBasicGun(BasicGun g)
    {
        ShootingSettingId = g.ShootingSettingId;
        FirePeriod = g.FirePeriod;
    }

    public void initWithBasicBody(BasicBody b)
    {
        Health = b.Health;
        Speed = b.Speed;
        BoostSpeed = b.BoostSpeed;
        BumpDamage = b.BumpDamage;
        BumpCooldown = b.BumpCooldown;
    }

    public void initWithShootingSettingData(ShootingSetting s)
    {
        // The ShootingSetting object is held by reference rather than copied into fields, so later
        // changes to that object show through this union.
        ShootingSettings = s;
    }
}
