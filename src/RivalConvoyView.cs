using UnityEngine;

/// <summary>
/// A rival convoy on the road view; a tap selects it as the rival to attack.
/// </summary>
public class RivalConvoyView : MonoBehaviour
{
    private RivalScoutController m_controller;
    private int m_rivalUserId;

    /// <summary>
    /// Set by the road view when it places the convoy: the rival's user (a bot's UserId for a bot).
    /// </summary>
    public void init(RivalScoutController controller, int rivalUserId)
    {
        m_controller = controller;
        m_rivalUserId = rivalUserId;
    }

    /// <summary>
    /// Button hook: the tap on the convoy.
    /// </summary>
    public void onClick()
    {
        EventManager.Instance.Raise(new TutorialEvents.OnTutorialRivalConvoyTap());
        m_controller.selectRival(m_rivalUserId);
    }
}
