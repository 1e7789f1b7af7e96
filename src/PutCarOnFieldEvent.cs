/// <summary>
/// Raised when the player puts a vehicle onto the car fight field.
/// </summary>
public class PutCarOnFieldEvent : GameEvent
{
}
