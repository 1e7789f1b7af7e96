/// <summary>
/// Raised when a junction of the defended convoy is destroyed.
/// </summary>
public class JunctionDestroyedEvent : GameEvent
{
    public int junctionId;
}
