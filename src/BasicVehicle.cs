using SQLite4Unity3d;

/// <summary>
/// IdKey is the generated key and Id is a plain column. Level modifiers link through
/// VehicleLevelModifiersId.
/// </summary>
public class BasicVehicle
{
    [AutoIncrement, PrimaryKey]
    public int IdKey { get; set; }
    public int Id { get; set; }
    public int Tier { get; set; }

    public int GunTypeId { get; set; }
    public int BasicBodyId { get; set; }
    public string Name { get; set; }
    public string SpecialData { get; set; }
    public string AIBHTName{ get; set; }
    public int VehicleLevelModifiersId { get; set; }

    public string Description { get; set; }
}
