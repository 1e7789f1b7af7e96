using UnityEngine;

/// <summary>
/// The fade out of black at the start of a scene.
/// </summary>
public class SceneBlackoutTransitionOut : MonoBehaviour
{
    /// <summary>
    /// Set by the scene that faded to black before loading, so the next scene starts black.
    /// </summary>
    public static bool continueFadeTransition = false;
}
