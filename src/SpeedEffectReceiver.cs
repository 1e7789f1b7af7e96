using UnityEngine;

/// <summary>
/// Receives the speed effects (slow-down, stun) put on a vehicle: its speed is multiplied by the
/// factor, 1 when no effect is on.
/// </summary>
public class SpeedEffectReceiver : MonoBehaviour
{
    [SerializeField]
    private float m_speedFactor = 1f;

    public float getSpeedFactor()
    {
        return m_speedFactor;
    }

    /// <summary>
    /// Ends any speed effect.
    /// </summary>
    public void resetSpeedFactor()
    {
        m_speedFactor = 1f;
    }
}
