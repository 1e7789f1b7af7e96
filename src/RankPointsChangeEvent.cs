/// <summary>
/// Игровое событие изменения очков ранга
/// </summary>
public class RankPointsChangeEvent : GameEvent
{

    /// <summary>
    /// Carries the rank point total after the change, not the difference.
    /// </summary>
    public RankPointsChangeEvent(int newValue)
    {
        this.newValue = newValue;
    }

    public int newValue { get; private set; }
}
