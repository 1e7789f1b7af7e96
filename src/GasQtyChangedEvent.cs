/// <summary>
/// Carries the gas total after the change and the change itself.
/// </summary>
public class GasQtyChangedEvent : GameEvent
{
    public GasQtyChangedEvent(int gas, int delta)
    {
        this.gas = gas;
        this.delta = delta;
    }

    public int gas { get; private set; }
    public int delta { get; private set; }
}
