using System.Collections.Generic;

/// <summary>
/// One crew member as the garage shows it: the user's Crew row flattened together with its
/// BasicCrew, CrewTypeData and ShootingSetting rows by the initWith* methods.
/// </summary>
public class CrewUnion
{
    public int Id { get; set; }
    public int BasicCrewId { get; set; }
    public int Level { get; set; }
    public int IsBroken { get; set; }
    public int IsUpgraded { get; set; }
    public long UpgradeFinishTime { get; set; }
    public int VictoriesCount { get; set; }

    public int Tier { get; set; }
    public int CrewTypeDataId { get; set; }
    public int CrewLevelModifiersId { get; set; }
    public string Description { get; set; }

    public string Name { get; set; }
    public int ShootingSettingId { get; set; }
    /// <summary>
    /// The crew type's Configuration JSON object, parsed.
    /// </summary>
    public Dictionary<string, object> Configuration { get; set; }

    public ShootingSetting ShootingSettings { get; set; }

    public void initWithCrew(Crew c)
    {
        Id = c.Id;
        BasicCrewId = c.BasicCrewId;
        Level = c.Level;
        IsBroken = c.IsBroken;
        IsUpgraded = c.IsUpgraded;
        UpgradeFinishTime = c.UpgradeFinishTime;
        VictoriesCount = c.VictoriesCount;
    }

    /// <summary>
    /// Leaves Id and BasicCrewId alone: they come from the user's Crew row.
    /// </summary>
    public void initWithBasicCrew(BasicCrew c)
    {
        Tier = c.Tier;
        CrewTypeDataId = c.CrewTypeDataId;
        CrewLevelModifiersId = c.CrewLevelModifiersId;
        Description = c.Description;
    }

    public void initWithCrewTypeData(CrewTypeData c)
    {
        Name = c.Name;
        ShootingSettingId = c.ShootingSettingId;
        Configuration = JsonUtils.Json.Deserialize(c.Configuration) as Dictionary<string, object>;
    }

    public void initWithShootingSettingData(ShootingSetting s)
    {
        ShootingSettings = s;
    }

    /// <summary>
    /// The configuration values the stats use; a missing key reads as 0.
    /// </summary>
    public CrewConfigurationData getConfigurationData()
    {
        return new CrewConfigurationData
        {
            FirePeriod = JsonUtils.GetFloat(Configuration, "FirePeriod", 0f),
            RepairHPValue = JsonUtils.GetInt(Configuration, "RepairHPValue", 0)
        };
    }
}
