/// <summary>
/// Raised when a location's stored data changes: a capital city's visit cooldown starts.
/// </summary>
public class LocationDataChanged : GameEvent
{
    public LocationDataChanged(int locationId)
    {
        this.locationId = locationId;
    }

    public int locationId { get; private set; }
}
