/// <summary>
/// Raised when the player confirms the drive to the next map point.
/// </summary>
public class NextLocationConfirm : GameEvent
{
}
