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
}
