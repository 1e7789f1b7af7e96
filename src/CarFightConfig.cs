using UnityEngine;

/// <summary>
/// Settings of the car fight field, loaded from Resources as "CarFightConfig".
/// </summary>
public class CarFightConfig : ScriptableObject
{
    [SerializeField]
    private float m_fieldScrollSpeed = 1f;

    [SerializeField]
    private bool m_shootWhileBoosting = false;

    /// <summary>
    /// Units per second the field background scrolls.
    /// </summary>
    public float fieldScrollSpeed
    {
        get { return m_fieldScrollSpeed; }
    }

    /// <summary>
    /// Whether a launched vehicle's gun fires before it reaches its slow-down line.
    /// </summary>
    public bool shootWhileBoosting
    {
        get { return m_shootWhileBoosting; }
    }
}
