using UnityEngine;

/// <summary>
/// A unit's health points. Health never goes above maxHealth, so set maxHealth first.
/// </summary>
public class HealthController : MonoBehaviour
{
    public delegate void DestroyedEvent();

    /// <summary>
    /// Raised when damage takes the health to zero, before the unit leaves the field.
    /// </summary>
    public event DestroyedEvent destroyedEvent;

    [SerializeField]
    private int m_maxHealth = 100;

    [SerializeField]
    private int m_health = 100;

    public int maxHealth
    {
        get { return m_maxHealth; }
        set { m_maxHealth = value; }
    }

    public int health
    {
        get { return m_health; }
        set { m_health = Mathf.Min(value, m_maxHealth); }
    }

    /// <summary>
    /// Takes damage; at zero health the unit leaves the field destroyed.
    /// </summary>
    public void takeDamage(int damage)
    {
        if (m_health <= 0)
        {
            return;
        }
        m_health = System.Math.Max(m_health - damage, 0);
        if (m_health > 0)
        {
            return;
        }
        if (destroyedEvent != null)
        {
            destroyedEvent();
        }
        Destroy(gameObject);
    }
}
