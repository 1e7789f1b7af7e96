/// <summary>
/// Raised when the player taps the next map point of the route.
/// </summary>
public class NextLocationClicked : GameEvent
{
}
