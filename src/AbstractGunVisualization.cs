using UnityEngine;

/// <summary>
/// How a gun looks on its unit: mounted on a gun slot, turning and firing toward its targets.
/// </summary>
public abstract class AbstractGunVisualization : MonoBehaviour
{
    /// <summary>
    /// Mounts the gun's visuals on the unit's gun slot.
    /// </summary>
    public abstract void initVisualization(GameObject gunSlot);

    /// <summary>
    /// Shows a shot at the target and sends the bullet off toward it.
    /// </summary>
    public abstract void fire(BulletDamageReceiver target, BulletBehaviour bulletBehaviour);

    public abstract void disableGun();

    /// <summary>
    /// Unit direction from the firing position to the target.
    /// </summary>
    protected Vector3 calcFireDir(Vector3 firePosition, GameObject target)
    {
        return (target.transform.position - firePosition).normalized;
    }

    /// <summary>
    /// Angle of the direction in degrees, counter-clockwise from the x axis.
    /// </summary>
    protected float calcFireAngleDeg(Vector3 dir)
    {
        return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
    }
}
