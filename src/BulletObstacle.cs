using UnityEngine;

/// <summary>
/// Marks a collider that bullets cannot pass, so target detectors see it.
/// </summary>
public class BulletObstacle : MonoBehaviour
{
}
