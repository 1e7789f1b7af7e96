/// <summary>
/// Raised when the map model's defense log has been set.
/// </summary>
public class DefenseLogInitializedEvent : GameEvent
{
}
