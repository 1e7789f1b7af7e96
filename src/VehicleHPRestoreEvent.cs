/// <summary>
/// Raised when a vehicle back in hand gets health points restored: hp is the amount added.
/// </summary>
public class VehicleHPRestoreEvent : GameEvent
{
    public int unitId;
    public int hp;

    public VehicleHPRestoreEvent(int unitId, int hp)
    {
        this.unitId = unitId;
        this.hp = hp;
    }
}
