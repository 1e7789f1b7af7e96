/// <summary>
/// Raised when a unit's upgrade state changes: an upgrade started, finished or was skipped.
/// </summary>
public class UpdateUpgradedStateEvent : GameEvent
{
    public UpdateUpgradedStateEvent(BaseInfoPopupController.InfoType upgradedUnitType)
    {
        this.upgradedUnitType = upgradedUnitType;
    }

    /// <summary>
    /// Whether a vehicle or a crew member changed.
    /// </summary>
    public BaseInfoPopupController.InfoType upgradedUnitType { get; private set; }
}
