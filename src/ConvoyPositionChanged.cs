/// <summary>
/// Raised when the convoy's location or destination changes.
/// </summary>
public class ConvoyPositionChanged : GameEvent
{
    public ConvoyPositionChanged(int locationId, int destinationId)
    {
        this.locationId = locationId;
        this.destinationId = destinationId;
    }

    public int locationId { get; private set; }
    public int destinationId { get; private set; }
}
