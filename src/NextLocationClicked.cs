/// <summary>
/// Raised when the player taps the next location on the map.
/// </summary>
public class NextLocationClicked : GameEvent
{
}
