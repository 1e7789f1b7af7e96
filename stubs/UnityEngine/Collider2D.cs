// Stand-in for UnityEngine (the Unity engine): 2D colliders; they keep their shape, there is no physics (trigger messages: Triggers.cs).
namespace UnityEngine
{
    /// <summary>
    /// Keeps its trigger flag (serialized, so copies keep it). No collisions are computed.
    /// </summary>
    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    }

    /// <summary>A 1 x 1 box around the transform's position, scaled by its lossyScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), 0f));
            }
        }
    }
}
