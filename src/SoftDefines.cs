/// <summary>
/// Values the game's code compares database flags with.
/// </summary>
public static class SoftDefines
{
    /// <summary>
    /// Values of the Vehicle.IsUpgraded column.
    /// </summary>
    public static class VehicleUpgradedState
    {
        /// <summary>
        /// The upgrade timer has ended and the upgrade waits to be finished.
        /// </summary>
        public const int ALL_GOOD = 1;
    }
}
