using UnityEngine;

/// <summary>
/// Marks an object that guns aim at and bullets damage: the damage goes to the health of its unit.
/// </summary>
public class BulletDamageReceiver : MonoBehaviour
{
    public void takeDamage(int damage)
    {
        GetComponentInParent<HealthController>().takeDamage(damage);
    }
}
