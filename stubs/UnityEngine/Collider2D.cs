// Stand-in for UnityEngine (the Unity engine): 2D colliders; they keep their shape, there is no physics.
namespace UnityEngine
{
    /// <summary>
    /// Keeps trigger flag and offset; bounds are a point at the transform's position unless a subclass
    /// gives a shape. No collisions are computed.
    /// </summary>
    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;

        [SerializeField]
        private Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        public Bounds bounds { get { return computeBounds(); } }

        internal virtual Bounds computeBounds()
        {
            return new Bounds(transform.TransformPoint(m_Offset), Vector3.zero);
        }
    }

    /// <summary>A box of size (default 1 x 1) around offset, scaled by the transform's lossyScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds computeBounds()
        {
            Vector3 s = transform.lossyScale;
            Vector3 worldSize = new Vector3(System.Math.Abs(m_Size.x * s.x), System.Math.Abs(m_Size.y * s.y), 0f);
            return new Bounds(transform.TransformPoint(offset), worldSize);
        }
    }
}
