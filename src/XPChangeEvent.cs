/// <summary>
/// Игровое событие изменения опыта
/// </summary>
public class XPChangeEvent : GameEvent
{
    /// <summary>
    /// Carries the experience total after the change, not the gained amount.
    /// </summary>
    public XPChangeEvent(int xp)
    {
        this.newValue = xp;
    }

    public int newValue { get; private set; }
}
