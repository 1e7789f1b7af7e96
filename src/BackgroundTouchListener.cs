using UnityEngine;

/// <summary>
/// Receives touches on the scene's background, where no menu button is.
/// </summary>
public class BackgroundTouchListener : MonoBehaviour
{
    /// <summary>
    /// A background touch is a touch on the scene outside the menu buttons.
    /// </summary>
    public void click()
    {
        EventManager.Instance.Raise(new OtherElementTouched());
    }
}
