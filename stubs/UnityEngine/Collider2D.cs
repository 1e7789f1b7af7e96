// Stand-in for UnityEngine (the Unity engine): 2D colliders; they keep their shape, there is no physics.
namespace UnityEngine
{
    /// <summary>
    /// Keeps its trigger flag. No collisions are computed.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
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
