/// <summary>
/// Raised when a car fight ends, with its result and why it ended.
/// </summary>
public class GameFinishEvent : GameEvent
{
    public enum GameFinishReason
    {
        JUNCTION_DESTROYED,
        TIMEIS_OUT,
        VEHICLES_DESTROYED,
    }

    public GameFinishEvent(CarFightModel.GameStatus status, GameFinishReason reason)
    {
        this.status = status;
        this.reason = reason;
    }

    public CarFightModel.GameStatus status { get; private set; }
    public GameFinishReason reason { get; private set; }
}
