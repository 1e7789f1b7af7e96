/// <summary>
/// Raised when the player's count of a part type changes.
/// </summary>
public class UpdatePartMenuItem : GameEvent
{
    public UpdatePartMenuItem(int partTypeId)
    {
        this.partTypeId = partTypeId;
    }

    public int partTypeId { get; private set; }
}
