using SQLite4Unity3d;

/// <summary>
/// A named config value. Data is a number or a comma list of numbers, read by DBProvider.
/// </summary>
public class Config
{
    [PrimaryKey]
    public string Name { get; set; }
    public string Data { get; set; }
}
