using UnityEngine;

/// <summary>
/// State of the running car fight.
/// </summary>
public class CarFightModel : MonoBehaviour
{
    public enum GameStatus
    {
        IN_PROGRESS,
        ATTACK_WIN,
        DEFENSE_WIN,
    }

    /// <summary>
    /// The rival user that the road view hands on to the fight (a bot's UserId for a bot).
    /// </summary>
    public static int rivalUserId = -1;

    [SerializeField]
    private GameStatus m_gameStatus = GameStatus.IN_PROGRESS;

    /// <summary>
    /// Whether the fight still runs or which side has won.
    /// </summary>
    public GameStatus gameStatus
    {
        get { return m_gameStatus; }
        set { m_gameStatus = value; }
    }
}
