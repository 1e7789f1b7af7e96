/// <summary>
/// Raised in the car fight when the player drops a car onto the field.
/// </summary>
public class PutCarOnFieldEvent : GameEvent
{
}
