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
}
