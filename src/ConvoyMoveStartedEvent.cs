/// <summary>
/// Raised when the convoy leaves a location for a destination.
/// </summary>
public class ConvoyMoveStartedEvent : GameEvent
{
    public ConvoyMoveStartedEvent(int locationId, int destinationId)
    {
        this.locationId = locationId;
        this.destinationId = destinationId;
    }

    public int locationId { get; private set; }
    public int destinationId { get; private set; }
}
