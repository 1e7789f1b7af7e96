/// <summary>
/// Игровое событие изменения монет
/// </summary>
public class SoftCurrencyChangeEvent : GameEvent
{
    /// <summary>
    /// Carries the coin total after the change, not the amount that changed.
    /// </summary>
    public SoftCurrencyChangeEvent(int newCurrencyValue)
    {
        this.newValue = newCurrencyValue;
    }
    public int newValue { get;private set;}
}
