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
}
