/*
 * Turns off its own GameObject when Start runs, so it is hidden during play.
 */
using UnityEngine;

public class DebugElementRemover : MonoBehaviour
{
    [SerializeField] private Vector3 m_defaultPosition;
    [SerializeField] private CarFightConfig m_carFightConfig;

    void Start()
    {
        // Turning the object off also stops this component's later callbacks.
        this.gameObject.SetActive(false);
    }
}
