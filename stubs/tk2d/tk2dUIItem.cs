// Stand-in for 2D Toolkit (tk2d): tk2dUIItem (a touchable UI item) and tk2dUIUpDownButton; tests press items with simulateClick().
using UnityEngine;

/// <summary>
/// A touchable item. There is no input here: simulateClick() presses it as a touch would, sending the
/// inspector's click message to sendMessageTarget.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";

    /// <summary>
    /// Stand-in only: a touch down and up on the item. Nothing happens (false) when the item is not
    /// active and enabled, or its Collider2D is disabled.
    /// </summary>
    public bool simulateClick()
    {
        if (!isActiveAndEnabled)
        {
            return false;
        }
        Collider2D hitArea = GetComponent<Collider2D>();
        if (hitArea != null && !hitArea.enabled)
        {
            return false;
        }
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
        }
        return true;
    }
}

/// <summary>
/// Shows upStateGO and hides downStateGO when it is enabled (the pressed state passes within a click).
/// </summary>
public class tk2dUIUpDownButton : MonoBehaviour
{
    public GameObject upStateGO;
    public GameObject downStateGO;

    private void OnEnable()
    {
        if (upStateGO != null)
        {
            upStateGO.SetActive(true);
        }
        if (downStateGO != null)
        {
            downStateGO.SetActive(false);
        }
    }
}
