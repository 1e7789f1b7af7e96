using UnityEngine;

/// <summary>
/// Marks a vehicle unit for the behaviour trees that watch the field: it watches the vehicle's
/// boost and slow-down events and keeps whether the vehicle is boosting.
/// </summary>
public class BHTVehicleObserver : MonoBehaviour
{
    /// <summary>
    /// True from a launch until the vehicle slows down at its line.
    /// </summary>
    public bool isBoosting { get; private set; }

    private void Awake()
    {
        VehicleBehavior vehicle = GetComponent<VehicleBehavior>();
        vehicle.boostStartEvent += onBoostStart;
        vehicle.slowDown += onSlowDown;
    }

    private void onBoostStart()
    {
        isBoosting = true;
    }

    private void onSlowDown()
    {
        isBoosting = false;
    }
}
