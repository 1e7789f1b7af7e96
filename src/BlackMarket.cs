using SQLite4Unity3d;

/// <summary>
/// ResourceForSale is stored through the ResourceType enum, and Id is generated.
/// </summary>
public class BlackMarket
{
    
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }
    public int LocationId { get; set; }
    public string Requirements { get; set; }
    public ResourceType ResourceForSale { get; set; }
}
