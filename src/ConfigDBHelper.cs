/// <summary>
/// Exposes game tuning values as static read-only properties, each fetching one named entry from
/// the provider returned by DBProvider.instance&lt;I_ConfigDBProvider&gt;(). Four private helpers
/// choose the typed getter: float, int, int array or float array. Each property passes a key string
/// that matches its own name. Nothing is cached, so every property read goes back to the provider
/// and sees the value stored at that moment.
/// </summary>
public class ConfigDBHelper
{
    /// <summary>
    /// Every helper resolves the provider again on each call instead of holding it in a field, so
    /// the provider must be available whenever any property is read.
    /// </summary>
    private static float getFloatValue(string name)
    {
        return DBProvider.instance<I_ConfigDBProvider>().getFloatValue(name);
    }

    private static int getIntValue(string name)
    {
        return DBProvider.instance<I_ConfigDBProvider>().getIntValue(name);
    }

    /// <summary>
    /// The array helpers return whatever array the provider gives. A caller that indexes into it
    /// relies on the stored entry having enough elements, because nothing here checks the length.
    /// </summary>
    private static int[] getIntArrayValue(string name)
    {
        return DBProvider.instance<I_ConfigDBProvider>().getIntArrayValue(name);
    }

    private static float[] getFloatArrayValue(string name)
    {
        return DBProvider.instance<I_ConfigDBProvider>().getFloatArrayValue(name);
    }

    /// <summary>
    /// Key strings match the property names exactly. Renaming a property keeps the lookup working,
    /// but editing the string changes which stored entry is read.
    /// </summary>
    public static float CapitalCity_SoftCurrencyRatio
    {
        get
        {
            return getFloatValue("CapitalCity_SoftCurrencyRatio");
        }
    }

    public static float CapitalCity_HardCurrencyRatio
    {
        get
        {
            return getFloatValue("CapitalCity_HardCurrencyRatio");
        }
    }

    public static float CapitalCity_XPRatio
    {
        get
        {
            return getFloatValue("CapitalCity_XPRatio");
        }
    }

    public static float CapitalCity_CooldownMin
    {
        get
        {
            return getFloatValue("CapitalCity_CooldownMin");
        }
    }

    /// <summary>
    /// Min and max pairs such as this one and CapitalCity_ReqAmountMax are two separate entries,
    /// and this class enforces no order between them.
    /// </summary>
    public static int CapitalCity_ReqAmountMin
    {
        get
        {
            return getIntValue("CapitalCity_ReqAmountMin");
        }
    }

    public static int CapitalCity_ReqAmountMax
    {
        get
        {
            return getIntValue("CapitalCity_ReqAmountMax");
        }
    }

    public static int CapitalCity_ReqAmountGenStep
    {
        get
        {
            return getIntValue("CapitalCity_ReqAmountGenStep");
        }
    }

    public static int CapitalCity_MinCommonPartsQty
    {
        get
        {
            return getIntValue("CapitalCity_MinCommonPartsQty");
        }
    }

    public static int CapitalCity_MaxCommonPartsQty
    {
        get
        {
            return getIntValue("CapitalCity_MaxCommonPartsQty");
        }
    }

    public static int CapitalCity_MinSpecPartsQty
    {
        get
        {
            return getIntValue("CapitalCity_MinSpecPartsQty");
        }
    }

    public static int CapitalCity_MaxSpecPartsQty
    {
        get
        {
            return getIntValue("CapitalCity_MaxSpecPartsQty");
        }
    }

    /// <summary>
    /// Rank chance arrays are returned as stored, with no check here on their length or on what
    /// their entries add up to.
    /// </summary>
    public static int[] CapitalCity_CommonPartsRankChances
    {
        get
        {
            return getIntArrayValue("CapitalCity_CommonPartsRankChances");
        }
    }

    public static int[] CapitalCity_SpecPartsRankChances
    {
        get
        {
            return getIntArrayValue("CapitalCity_SpecPartsRankChances");
        }
    }

    /// <summary>
    /// This price and General_GasHardCurrencyPrice are separate entries; neither is derived from
    /// the other here.
    /// </summary>
    public static int GasStation_GasPrice
    {
        get
        {
            return getIntValue("GasStation_GasPrice");
        }
    }

    /// <summary>
    /// Convoy periods go through getFloatValue, so fractional stored values pass through unchanged.
    /// Int properties such as GasStation_GasPrice go through getIntValue instead.
    /// </summary>
    public static float Convoy_MovePeriod
    {
        get
        {
            return getFloatValue("Convoy_MovePeriod");
        }
    }

    public static float Convoy_RefuelPeriod
    {
        get
        {
            return getFloatValue("Convoy_RefuelPeriod");
        }
    }

    public static float CarFight_SurvivorRestoreHP
    {
        get
        {
            return getFloatValue("CarFight_SurvivorRestoreHP");
        }
    }

    public static int CarFight_SoftCurrencyPerVehicle
    {
        get
        {
            return getIntValue("CarFight_SoftCurrencyPerVehicle");
        }
    }

    public static int CarFight_SoftCurrencyPerJunction
    {
        get
        {
            return getIntValue("CarFight_SoftCurrencyPerJunction");
        }
    }

    /// <summary>
    /// This is the only float array entry, read through getFloatArrayValue, while the other arrays
    /// in this class are int arrays.
    /// </summary>
    public static float[] CarFight_ResourcePerWagon
    {
        get
        {
            return getFloatArrayValue("CarFight_ResourcePerWagon");
        }
    }

    public static int CarFight_RankPointsReward
    {
        get
        {
            return getIntValue("CarFight_RankPointsReward");
        }
    }

    public static int CarFight_SpeedBonusResources
    {
        get
        {
            return getIntValue("CarFight_SpeedBonusResources");
        }
    }

    public static float CarFight_SessionTime
    {
        get
        {
            return getFloatValue("CarFight_SessionTime");
        }
    }

    public static int CarFight_BaseWagonResourceQty
    {
        get
        {
            return getIntValue("CarFight_BaseWagonResourceQty");
        }
    }

    /// <summary>
    /// Minutes a vehicle destroyed in a car fight stays broken.
    /// </summary>
    public static float CarFight_RecoverTimeMin
    {
        get
        {
            return getFloatValue("CarFight_RecoverTimeMin");
        }
    }

    public static int Parts_QtyToSell
    {
        get
        {
            return getIntValue("Parts_QtyToSell");
        }
    }

    public static int Parts_QtyToFuse
    {
        get
        {
            return getIntValue("Parts_QtyToFuse");
        }
    }

    public static int BotGen_BotQty
    {
        get
        {
            return getIntValue("BotGen_BotQty");
        }
    }

    public static int[] BotGen_LevelDispersion
    {
        get
        {
            return getIntArrayValue("BotGen_LevelDispersion");
        }
    }

    public static int BotGen_MaxLevel
    {
        get
        {
            return getIntValue("BotGen_MaxLevel");
        }
    }

    public static int Defense_BaseCoinsQty
    {
        get
        {
            return getIntValue("Defense_BaseCoinsQty");
        }
    }

    public static int Defense_BaseCargoAmount
    {
        get
        {
            return getIntValue("Defense_BaseCargoAmount");
        }
    }

    public static float Defense_BaseWinChance
    {
        get
        {
            return getFloatValue("Defense_BaseWinChance");
        }
    }

    public static float Defense_WinChanceLevelFactor
    {
        get
        {
            return getFloatValue("Defense_WinChanceLevelFactor");
        }
    }

    public static float Defense_TimeFrameSec
    {
        get
        {
            return getFloatValue("Defense_TimeFrameSec");
        }
    }

    public static int Defense_MaxFrameQty
    {
        get
        {
            return getIntValue("Defense_MaxFrameQty");
        }
    }

    public static float Defense_OnlineAttackRateSec
    {
        get
        {
            return getFloatValue("Defense_OnlineAttackRateSec");
        }
    }

    public static float Defense_OnlineAttackDelaySec
    {
        get
        {
            return getFloatValue("Defense_OnlineAttackDelaySec");
        }
    }

    public static float Defense_OnlineMinConvoyDistance
    {
        get
        {
            return getFloatValue("Defense_OnlineMinConvoyDistance");
        }
    }

    public static float Road_RivalHostilityFactor
    {
        get
        {
            return getFloatValue("Road_RivalHostilityFactor");
        }
    }

    public static float Road_HostilityIndicationLevel
    {
        get
        {
            return getFloatValue("Road_HostilityIndicationLevel");
        }
    }

    public static float Road_RivalMoveSpeed
    {
        get
        {
            return getFloatValue("Road_RivalMoveSpeed");
        }
    }

    public static float Road_RivalGenerationDistance
    {
        get
        {
            return getFloatValue("Road_RivalGenerationDistance");
        }
    }

    public static float Road_RivalGenerationMinRadius
    {
        get
        {
            return getFloatValue("Road_RivalGenerationMinRadius");
        }
    }

    public static float Road_RivalGenerationMaxRadius
    {
        get
        {
            return getFloatValue("Road_RivalGenerationMaxRadius");
        }
    }

    public static float Road_RivalGenerationOffset
    {
        get
        {
            return getFloatValue("Road_RivalGenerationOffset");
        }
    }

    public static float General_HardCurrencyPriceInSoft
    {
        get
        {
            return getFloatValue("General_HardCurrencyPriceInSoft");
        }
    }

    /// <summary>
    /// GameCurrencyCalculator divides elapsed minutes by this value, so it acts as minutes per hard
    /// currency unit: with 10, a 30-minute skip costs 3 before clamping. A zero value with positive
    /// minutes gives infinity, which the clamp turns into the max cost.
    /// </summary>
    public static float General_HardCurrencyPriceSkipTime
    {
        get
        {
            return getFloatValue("General_HardCurrencyPriceSkipTime");
        }
    }

    /// <summary>
    /// This and General_HardCurrencySkipTimeMaxCost are the clamp bounds in GameCurrencyCalculator,
    /// so even a very short skip costs at least this minimum.
    /// </summary>
    public static int General_HardCurrencySkipTimeMinCost
    {
        get
        {
            return getIntValue("General_HardCurrencySkipTimeMinCost");
        }
    }

    public static int General_HardCurrencySkipTimeMaxCost
    {
        get
        {
            return getIntValue("General_HardCurrencySkipTimeMaxCost");
        }
    }

    public static int General_GasHardCurrencyPrice
    {
        get
        {
            return getIntValue("General_GasHardCurrencyPrice");
        }
    }

    public static float Gatcha_TimePeriodMin
    {
        get
        {
            return getFloatValue("Gatcha_TimePeriodMin");
        }
    }
}
