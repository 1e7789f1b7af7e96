/// <summary>
/// Raised when a broken vehicle's repair is paid for and the vehicle is whole again.
/// </summary>
public class UpdateRepairStateEvent : GameEvent
{
}
