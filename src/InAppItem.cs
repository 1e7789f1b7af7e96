using SQLite4Unity3d;

/// <summary>
/// A store product, keyed by its Google Play id, with its price in US dollars.
/// </summary>
public class InAppItem
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public string GooglePlayId { get; set; }
    public float PriceUSD { get; set; }
}
