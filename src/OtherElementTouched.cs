/// <summary>
/// Игровое событие, котоое срабатывает когда под пальцем есть что-то на сцене, но не кнопки меню ("другой" элемент на сцене)
/// </summary>
public class OtherElementTouched : GameEvent
{
    /// <summary>
    /// Carries no data; raising the event is the whole signal.
    /// </summary>
    public OtherElementTouched()
    {
    }
}
