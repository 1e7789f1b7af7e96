using UnityEngine;

/// <summary>
/// Manages the effects put on a vehicle.
/// </summary>
public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Ends every effect on the vehicle: its speed effect receivers go back to full speed.
    /// </summary>
    public void resetEffects()
    {
        foreach (SpeedEffectReceiver receiver in GetComponentsInChildren<SpeedEffectReceiver>(true))
        {
            receiver.resetSpeedFactor();
        }
    }
}
