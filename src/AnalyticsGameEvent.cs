/// <summary>
/// Events of the analytics session: start, end and the application's pause state.
/// </summary>
public static class AnalyticsGameEvent
{
    public class SessionStart : GameEvent
    {
    }

    public class SessionEnd : GameEvent
    {
    }

    public class ApplicationChangePauseState : GameEvent
    {
        public ApplicationChangePauseState(bool isPaused)
        {
            this.isPaused = isPaused;
        }

        public bool isPaused { get; private set; }
    }
}
