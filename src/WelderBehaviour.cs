using UnityEngine;

/// <summary>
/// A crew member's welder: repairs repairHpValue health points each repairRate seconds.
/// </summary>
public class WelderBehaviour : MonoBehaviour
{
    [SerializeField]
    private int m_repairHpValue = 0;

    [SerializeField]
    private float m_repairRate = 0f;

    private float m_repairCounter;

    public int repairHpValue
    {
        get { return m_repairHpValue; }
        set { m_repairHpValue = value; }
    }

    public float repairRate
    {
        get { return m_repairRate; }
        set { m_repairRate = value; }
    }

    /// <summary>
    /// Repairs the vehicle the crew member rides on.
    /// </summary>
    private void Update()
    {
        m_repairCounter += Time.deltaTime;
        if (m_repairCounter < m_repairRate)
        {
            return;
        }
        m_repairCounter -= m_repairRate;
        HealthController healthController = GetComponentInParent<HealthController>();
        healthController.health = healthController.health + m_repairHpValue;
    }
}
