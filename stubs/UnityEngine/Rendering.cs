// Stand-in for UnityEngine (the Unity engine): Camera, renderers, meshes and sprites; they keep values, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Orthographic = 2,
    }

    /// <summary>
    /// An orthographic camera: a viewport point maps around the camera position, orthographicSize
    /// high (half height) and aspect wide.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_orthographicSize = 5f;

        [SerializeField]
        private float m_nearClipPlane = 0.3f;

        [SerializeField]
        private float m_aspect = 16f / 9f;

        /// <summary>The first live enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get { return m_orthographicSize; } }
        public float nearClipPlane { get { return m_nearClipPlane; } }
        public float aspect { get { return m_aspect; } }
        public TransparencySortMode transparencySortMode { get; set; }

        /// <summary>(0,0) is the bottom-left of the view, (1,1) the top-right; z is the distance from the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = m_orthographicSize;
            float halfWidth = m_orthographicSize * m_aspect;
            return new Vector3(c.x + (position.x * 2f - 1f) * halfWidth, c.y + (position.y * 2f - 1f) * halfHeight, c.z + position.z);
        }

        /// <summary>The screen is 1080 pixels high and aspect times that wide; (0,0) is its bottom-left.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / (1080f * m_aspect), position.y / 1080f, position.z));
        }
    }

    /// <summary>
    /// Keeps enabled. Its bounds are a point at the transform's position.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Keeps its colour.</summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color m_color = Color.white;

        public Color color { get { return m_color; } set { m_color = value; } }
    }

    /// <summary>Keeps its list of points.</summary>
    public class LineRenderer : Renderer
    {
        [SerializeField]
        private List<Vector3> m_positions = new List<Vector3>();

        /// <summary>Growing adds points at zero.</summary>
        public int positionCount
        {
            get { return m_positions.Count; }
            set
            {
                while (m_positions.Count < value)
                {
                    m_positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                m_positions[i] = positions[i];
            }
        }

        public void GetPositions(Vector3[] positions)
        {
            m_positions.CopyTo(positions);
        }
    }

    /// <summary>Keeps vertices, triangles and bounds.</summary>
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Bounds bounds { get; set; }

        public void MarkDynamic()
        {
        }
    }

    /// <summary>Holds a mesh.</summary>
    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
    }
}
