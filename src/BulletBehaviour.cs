using UnityEngine;

/// <summary>
/// A fired bullet: flies along dir at its speed.
/// </summary>
public class BulletBehaviour : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 10f;

    /// <summary>
    /// Unit direction of flight, set by the gun that fires it.
    /// </summary>
    public Vector3 dir = Vector3.zero;

    private void Update()
    {
        transform.position = transform.position + dir * (m_speed * Time.deltaTime);
    }
}
