/// <summary>
/// Raised when the player confirms the move to the tapped location.
/// </summary>
public class NextLocationConfirm : GameEvent
{
}
