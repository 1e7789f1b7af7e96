using UnityEngine;

/// <summary>
/// Marks which side of the car fight a unit drives for.
/// </summary>
public class TeamMarker : MonoBehaviour
{
    [SerializeField]
    private TeamType m_teamType = TeamType.ATTACK;

    public TeamType teamType
    {
        get { return m_teamType; }
        set { m_teamType = value; }
    }
}
