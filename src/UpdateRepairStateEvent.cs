/// <summary>
/// Raised when a vehicle's repair was skipped and it is whole again.
/// </summary>
public class UpdateRepairStateEvent : GameEvent
{
}
