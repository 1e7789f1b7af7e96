// Stand-in for UnityEngine (the Unity engine): 2D colliders and Physics2D.OverlapPoint; they keep their shape, there is no physics (trigger messages: Triggers.cs).
namespace UnityEngine
{
    /// <summary>
    /// Keeps its trigger flag (serialized, so copies keep it). No collisions are computed. Its bounds are a 1 x 1 box around the
    /// transform's position, scaled by its lossyScale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider on an active object whose bounds hold the point (z aside), or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                Bounds b = collider.bounds;
                if (collider.enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y)
                {
                    return collider;
                }
            }
            return null;
        }
    }
}
