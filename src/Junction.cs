using UnityEngine;

/// <summary>
/// A junction of the defended convoy: destroyed, it raises JunctionDestroyedEvent with its id.
/// </summary>
[RequireComponent(typeof(HealthController))]
public class Junction : MonoBehaviour
{
    [SerializeField]
    private int m_junctionId = 0;

    private void Awake()
    {
        GetComponent<HealthController>().destroyedEvent += onDestroyed;
    }

    private void onDestroyed()
    {
        EventManager.Instance.Raise(new JunctionDestroyedEvent() { junctionId = m_junctionId });
    }
}
