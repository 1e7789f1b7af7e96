using UnityEngine;

/// <summary>
/// The object AppsFlyer sends its conversion callbacks to, found by its object name.
/// </summary>
public class BumpAppsFlyerTrackerCallbacks : MonoBehaviour
{
}
