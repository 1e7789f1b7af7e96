using UnityEngine;

/// <summary>
/// A gun (of a vehicle or a crew member): what it shoots and how often.
/// </summary>
public class GunBehaviour : MonoBehaviour
{
    [SerializeField]
    private float m_firePeriod = 1f;

    /// <summary>
    /// Seconds between two shots.
    /// </summary>
    public float firePeriod
    {
        get { return m_firePeriod; }
        set { m_firePeriod = value; }
    }

    /// <summary>
    /// Damage, range and effects of the gun's bullets.
    /// </summary>
    public ShootingSetting shootingSetting { get; set; }

    /// <summary>
    /// The level-scaled stats of the unit carrying the gun.
    /// </summary>
    public UnitParametersCalculator unitParamCalculator { get; set; }
}
