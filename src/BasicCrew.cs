using SQLite4Unity3d;

/// <summary>
/// IdKey is the generated row key; Id is a plain column with no unique constraint.
/// </summary>
public class BasicCrew
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int Tier { get; set; }

    public int CrewTypeDataId { get; set; }
    public int CrewLevelModifiersId{ get; set; }

    public string Description { get; set; }
}
