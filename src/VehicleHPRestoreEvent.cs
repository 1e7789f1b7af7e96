/// <summary>
/// Raised when a vehicle back in hand gets health points restored: hp is the amount added.
/// </summary>
public class VehicleHPRestoreEvent : GameEvent
{
    public VehicleHPRestoreEvent(int unitId, int hp)
    {
        this.unitId = unitId;
        this.hp = hp;
    }

    public int unitId { get; private set; }
    public int hp { get; private set; }
}
