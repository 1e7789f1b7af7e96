using UnityEngine;

/// <summary>
/// A gun (of a vehicle or a crew member): what it shoots and how often. While enabled it fires each
/// firePeriod at the nearest enemy in its unit's view.
/// </summary>
public class GunBehaviour : MonoBehaviour
{
    [SerializeField]
    private float m_firePeriod = 1f;

    [SerializeField]
    private BulletBehaviour m_bulletPrefab = null;

    private float m_fireCounter;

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

    /// <summary>
    /// Starts counting the fire time anew.
    /// </summary>
    public void resetCounter()
    {
        m_fireCounter = 0f;
    }

    private void Update()
    {
        m_fireCounter += Time.deltaTime;
        if (m_fireCounter < m_firePeriod)
        {
            return;
        }
        m_fireCounter -= m_firePeriod;
        fire();
    }

    /// <summary>
    /// Makes a bullet for the nearest enemy in view and hands both to the visualization, which
    /// sends it off; a gun without one sends it straight from itself.
    /// </summary>
    private void fire()
    {
        TeamType teamType = GetComponentInParent<TeamMarker>().teamType;
        BulletDamageReceiver target = GetComponentInParent<BasicTargetDetector>().getNearestTarget(teamType, transform.position);
        if (target == null)
        {
            return;
        }
        BulletBehaviour bullet = Instantiate(m_bulletPrefab);
        bullet.damage = shootingSetting.Damage;
        bullet.teamType = teamType;
        AbstractGunVisualization visualization = GetComponent<AbstractGunVisualization>();
        if (visualization != null)
        {
            visualization.fire(target, bullet);
            return;
        }
        bullet.transform.position = transform.position;
        bullet.dir = (target.transform.position - transform.position).normalized;
    }
}
