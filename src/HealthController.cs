using UnityEngine;

/// <summary>
/// A unit's health points. Health never goes above maxHealth, so set maxHealth first.
/// </summary>
public class HealthController : MonoBehaviour
{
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
}
