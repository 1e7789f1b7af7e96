using UnityEngine;

/// <summary>
/// Marks an object that guns aim at and bullets damage.
/// </summary>
public class BulletDamageReceiver : MonoBehaviour
{
}
