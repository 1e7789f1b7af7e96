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

    public class OnConvoyPickerScrollElementTap : GameEvent
    {
    }

    public class OnConvoyPickerScrollElementUseButtonTap : GameEvent
    {
    }

    public class OnConvoySlotTap : GameEvent
    {
    }

    public class OnGaragePickerScrollElementTap : GameEvent
    {
    }

    public class OnRepairButtonClick : GameEvent
    {
    }

    public class OnTutorialRivalConvoyTap : GameEvent
    {
    }

    public class OnVehicleInfoUpgardeButtonTap : GameEvent
    {
    }

    public class OnVehicleInfoUpgardeCompleteButtonTap : GameEvent
    {
    }

    public class StartCarFightFromScoutView : GameEvent
    {
    }
}
