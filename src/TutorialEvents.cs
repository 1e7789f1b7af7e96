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

    /// <summary>
    /// Raised when a tutorial step starts.
    /// </summary>
    public class TutorialPartStart : GameEvent
    {
        public TutorialPartStart(TutorialManager.TutorialSequence partNumber)
        {
            this.partNumber = partNumber;
        }

        public TutorialManager.TutorialSequence partNumber { get; private set; }
    }

    /// <summary>
    /// Raised when the player has done what a tutorial step asks.
    /// </summary>
    public class TutorialPartEnd : GameEvent
    {
        public TutorialPartEnd(TutorialManager.TutorialSequence partNumber)
        {
            this.partNumber = partNumber;
        }

        public TutorialManager.TutorialSequence partNumber { get; private set; }
    }
}
