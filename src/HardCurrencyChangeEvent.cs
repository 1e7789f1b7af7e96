/// <summary>
/// Игровое событие изменения премиум-валюты
/// </summary>
public class HardCurrencyChangeEvent : GameEvent
{
    /// <summary>
    /// Carries the premium currency total after the change, not the difference.
    /// </summary>
    public HardCurrencyChangeEvent(int newCurrencyValue)
    {
        this.newValue = newCurrencyValue;
    }

    public int newValue { get; private set; }
}
