/// <summary>
/// Raised when a location's stored data (city, market, blockade) changes.
/// </summary>
public class LocationDataChanged : GameEvent
{
    public LocationDataChanged(int locationId)
    {
        this.locationId = locationId;
    }

    public int locationId { get; private set; }
}
