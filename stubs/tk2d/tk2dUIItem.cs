// Stand-in for 2D Toolkit (tk2d): tk2dUIItem (a touchable UI item) and tk2dUIUpDownButton; tests press items with simulateClick().
using System;
using UnityEngine;

/// <summary>
/// A touchable item. There is no input here: simulateClick() presses and releases it as a touch would,
/// raising OnDown, OnUp, OnClick and OnRelease (each with its ...UIItem variant and the inspector's
/// SendMessage target).
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnUpUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;

    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    private bool m_isPressed;

    public bool IsPressed { get { return m_isPressed; } }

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
        m_isPressed = true;
        raise(OnDown, OnDownUIItem, SendMessageOnDownMethodName);
        m_isPressed = false;
        raise(OnUp, OnUpUIItem, SendMessageOnUpMethodName);
        raise(OnClick, OnClickUIItem, SendMessageOnClickMethodName);
        raise(OnRelease, OnReleaseUIItem, SendMessageOnReleaseMethodName);
        return true;
    }

    private void raise(Action plain, Action<tk2dUIItem> withItem, string methodName)
    {
        if (plain != null)
        {
            plain();
        }
        if (withItem != null)
        {
            withItem(this);
        }
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
        {
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>Base of controls driven by a tk2dUIItem.</summary>
public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}

/// <summary>
/// Shows upStateGO, or downStateGO while its item is pressed. The state is applied when it is enabled.
/// </summary>
public class tk2dUIUpDownButton : tk2dUIBaseItemControl
{
    public GameObject upStateGO;
    public GameObject downStateGO;

    private tk2dUIItem m_listenedItem;

    private void OnEnable()
    {
        m_listenedItem = uiItem != null ? uiItem : GetComponent<tk2dUIItem>();
        if (m_listenedItem != null)
        {
            m_listenedItem.OnDown += buttonDown;
            m_listenedItem.OnUp += buttonUp;
        }
        setState(false);
    }

    private void OnDisable()
    {
        if (m_listenedItem != null)
        {
            m_listenedItem.OnDown -= buttonDown;
            m_listenedItem.OnUp -= buttonUp;
            m_listenedItem = null;
        }
    }

    private void buttonDown()
    {
        setState(true);
    }

    private void buttonUp()
    {
        setState(false);
    }

    private void setState(bool down)
    {
        if (upStateGO != null)
        {
            upStateGO.SetActive(!down);
        }
        if (downStateGO != null)
        {
            downStateGO.SetActive(down);
        }
    }
}
