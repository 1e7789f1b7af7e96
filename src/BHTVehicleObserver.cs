using UnityEngine;

/// <summary>
/// Marks a vehicle unit for the behaviour trees that watch the field.
/// </summary>
public class BHTVehicleObserver : MonoBehaviour
{
}
