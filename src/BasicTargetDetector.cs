using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the bullet obstacles that are in view.
/// </summary>
public class BasicTargetDetector : MonoBehaviour
{
    private List<BulletObstacle> m_obstacles = new List<BulletObstacle>();

    public void registerObstacle(BulletObstacle obstacle)
    {
        m_obstacles.Add(obstacle);
    }

    public void removeObstacle(BulletObstacle obstacle)
    {
        m_obstacles.Remove(obstacle);
    }

    /// <summary>
    /// The damage receiver of the nearest obstacle in view whose unit is not on the given side, or
    /// null when there is none.
    /// </summary>
    public BulletDamageReceiver getNearestTarget(TeamType teamType, Vector3 position)
    {
        BulletDamageReceiver nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (BulletObstacle obstacle in m_obstacles)
        {
            BulletDamageReceiver receiver = obstacle.GetComponent<BulletDamageReceiver>();
            TeamMarker marker = obstacle.GetComponentInParent<TeamMarker>();
            float distance = (obstacle.transform.position - position).magnitude;
            if (receiver != null && marker != null && marker.teamType != teamType && distance < nearestDistance)
            {
                nearest = receiver;
                nearestDistance = distance;
            }
        }
        return nearest;
    }
}
