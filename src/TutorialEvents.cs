/// <summary>
/// Events that the tutorial listens to: scene switches and the taps of the steps it guides.
/// </summary>
public static class TutorialEvents
{
    public class TutorialGoToMapEvent : GameEvent
    {
    }

    public class TutorialGoToConvoyEvent : GameEvent
    {
    }

    public class TutorialGoToVehiclesEvent : GameEvent
    {
    }
}
