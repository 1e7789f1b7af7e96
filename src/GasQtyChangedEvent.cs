/// <summary>
/// Raised when gas is refuelled: gas is the total after it (at most the capacity), delta the amount
/// asked for.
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
