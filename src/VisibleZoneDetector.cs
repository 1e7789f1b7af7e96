/*
 * Forwards 2D trigger contacts to a BasicTargetDetector. Colliders carrying a BulletObstacle are
 * registered when they enter this zone and removed when they leave.
 */
using UnityEngine;

public class VisibleZoneDetector : MonoBehaviour {

    [SerializeField]
    private BasicTargetDetector m_targetDetector=null;
    
    private void OnTriggerEnter2D(Collider2D other) {

        // Colliders without a BulletObstacle component are ignored.
        BulletObstacle obstacle=other.GetComponent<BulletObstacle>();
        if (obstacle!=null) {
            m_targetDetector.registerObstacle(obstacle);
        }

    }

    private void OnTriggerExit2D(Collider2D other) {

        BulletObstacle obstacle=other.GetComponent<BulletObstacle>();
        if (obstacle!=null) {
            m_targetDetector.removeObstacle(obstacle);
        }

    }
    
}
