/// <summary>
/// Raised when the convoy arrives at a location.
/// </summary>
public class ConvoyLocationReachedEvent : GameEvent
{
    public ConvoyLocationReachedEvent(int locationId)
    {
        this.locationId = locationId;
    }

    public int locationId { get; private set; }
}
