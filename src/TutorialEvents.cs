/// <summary>
/// Events that the tutorial listens to: scene switches and the taps of the steps it guides.
/// </summary>
public static class TutorialEvents
{
    /// <summary>
    /// Raised by TutorialManager when a step becomes current; that step's prompts show.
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
    /// Raised when a step is done; the manager advances only if it names the current step.
    /// </summary>
    public class TutorialPartEnd : GameEvent
    {
        public TutorialPartEnd(TutorialManager.TutorialSequence partNumber)
        {
            this.partNumber = partNumber;
        }

        public TutorialManager.TutorialSequence partNumber { get; private set; }
    }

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
