using UnityEngine;

/// <summary>
/// A fired bullet: flies along dir at its speed until it meets an enemy's bullet obstacle, and
/// damages it when that obstacle receives damage.
/// </summary>
public class BulletBehaviour : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 10f;

    /// <summary>
    /// Unit direction of flight, set by the gun that fires it.
    /// </summary>
    public Vector3 dir = Vector3.zero;

    /// <summary>
    /// Damage of the hit and the side of the gun that fired it, set by the gun.
    /// </summary>
    public int damage { get; set; }

    public TeamType teamType { get; set; }

    private void Update()
    {
        transform.position = transform.position + dir * (m_speed * Time.deltaTime);
    }

    /// <summary>
    /// Obstacles of the firing side let the bullet through.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        TeamMarker marker = other.GetComponentInParent<TeamMarker>();
        if (other.GetComponent<BulletObstacle>() == null || marker == null || marker.teamType == teamType)
        {
            return;
        }
        BulletDamageReceiver receiver = other.GetComponent<BulletDamageReceiver>();
        if (receiver != null)
        {
            receiver.takeDamage(damage);
        }
        Destroy(gameObject);
    }
}
