using SQLite4Unity3d;

/// <summary>
/// Gatcha item row with rarity, probability weight and soft currency price.
/// </summary>
public class GatchaItemType
{
    /// <summary>
    /// Values of TypeId: the kind of reward a row grants.
    /// </summary>
    public enum GatchaItemTypeId
    {
        COMMON_PARTS = 1,
        SPECIAL_PARTS = 2,
        VEHICLE = 3,
        CREW = 4
    }

    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int TypeId { get; set; }
    public int Rarity { get; set; }
    public int ProbabilityWeight { get; set; }
    public int SoftCurrencyPrice { get; set; }
}

/// <summary>
/// Id is a key without auto-increment, so rows must supply it.
/// </summary>
public class GatchaOpenPrice
{
    [PrimaryKey]
    public int Id { get; set; }
    public int HardCurrencyPrice { get; set; }
}
