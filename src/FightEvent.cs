using System.Collections.Generic;

/// <summary>
/// One fight of the defense log: its result and what the player gained (positive) or lost
/// (negative) in coins and in each cargo resource.
/// </summary>
public class FightEvent
{
    public enum Result
    {
        WIN,
        DEFEAT,
    }

    public Result result;
    public int coins;
    public Dictionary<ResourceType, int> cargo = new Dictionary<ResourceType, int>();
}
