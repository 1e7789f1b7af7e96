/*
 * Maps the SQLite tables that drive crew and vehicle leveling. Modifier rows keep one
 * comma-separated float list per parameter, which is parsed again on every call to
 * getValueModifersPerLevel. Requirement rows keep the costs, times and victory counts for each
 * level and tier. Vehicle requirement rows also keep two parts as JSON text, which
 * getPart1RequirementData and getPart2RequirementData turn into PartRequirementData. UserDBHelper
 * reads these parts to decide which part ranks to reward.
 */
using SQLite4Unity3d;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class CrewLevelModifier
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }

    public string ParameterName { get; set; }
    public string ValueModifersPerLevel { get; set; }

    /// <summary>
    /// "1,1.2,1.5" gives [1, 1.2, 1.5]. Values are read with a dot decimal whatever the device's
    /// culture, and an empty entry throws FormatException.
    /// </summary>
    public List<float> getValueModifersPerLevel()
    {
        List<float> valueModifersPerLevel = ValueModifersPerLevel
                .Split(',')
                .Select(x => Convert.ToSingle(x, CultureInfo.InvariantCulture))
                .ToList();

        return valueModifersPerLevel;
    }
}
/// <summary>
/// Level and Tier are plain columns, so the table itself does not stop two rows from sharing the
/// same pair.
/// </summary>
public class CrewLevelRequirement
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Level { get; set; }
    public int Tier { get; set; }
    public int NecessaryVictories { get; set; }
    public float UpgradeCost { get; set; }
    public float UpgradeTime { get; set; }
    public float XpGain { get; set; }
}
public class VehicleLevelModifier
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }

    public string ParameterName { get; set; }
    public string ValueModifersPerLevel { get; set; }

    /// <summary>
    /// Parses the same way as CrewLevelModifier.getValueModifersPerLevel, with dot decimals
    /// whatever the culture, and builds a new list on each call.
    /// </summary>
    public List<float> getValueModifersPerLevel()
    {
        List<float> valueModifersPerLevel = ValueModifersPerLevel
                .Split(',')
                .Select(x => Convert.ToSingle(x, CultureInfo.InvariantCulture))
                .ToList();

        return valueModifersPerLevel;
    }
}
public class VehicleLevelRequirement
{
    [PrimaryKey, AutoIncrement]
    public int IdKey { get; set; }
    public int Level { get; set; }
    public int Tier { get; set; }
    public int NecessaryVictories { get; set; }
    public string Part1 { get; set; }
    public string Part2 { get; set; }
    public float UpgradeCost { get; set; }
    public float UpgradeTime { get; set; }
    public float XpGain { get; set; }

    /// <summary>
    /// Example: {"Id":5,"Amount":3} gives Id 5 and Amount 3. Anything that does not deserialize to
    /// a string-keyed dictionary, such as a JSON array, throws.
    /// </summary>
    PartRequirementData getPartRequirementData(string partData)
    {
        Dictionary<string, object> dict = JsonUtils.Json.Deserialize(partData) as Dictionary<string, object>;

        if (dict == null)
        {
            throw new Exception("Invalid JSON.");
        }

        int partId = JsonUtils.GetInt(dict, "Id", 0);
        int partAmount = JsonUtils.GetInt(dict, "Amount", 0);

        return new PartRequirementData(){ Id = partId, Amount = partAmount };
    }

    /// <summary>
    /// UserDBHelper reads Part1 for part subtype 1, and Part2 for subtype 2 and above.
    /// </summary>
    public PartRequirementData getPart1RequirementData()
    {
        return getPartRequirementData(Part1);
    }

    public PartRequirementData getPart2RequirementData()
    {
        return getPartRequirementData(Part2);
    }
}
