/// <summary>
/// Raised when the player asks to enter an area; the areas map controller checks the level.
/// </summary>
public class EnterAreaEvent : GameEvent
{
    public EnterAreaEvent(int areaId)
    {
        this.areaId = areaId;
    }

    public int areaId { get; private set; }
}
