// Stand-in for UnityEngine (the Unity engine): Camera, renderers, meshes and sprites; they keep values, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default = 0,
        Perspective = 1,
        Orthographic = 2,
        CustomAxis = 3,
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
        private bool m_orthographic = true;

        [SerializeField]
        private float m_nearClipPlane = 0.3f;

        [SerializeField]
        private float m_farClipPlane = 1000f;

        [SerializeField]
        private float m_aspect = 16f / 9f;

        [SerializeField]
        private int m_pixelHeight = 1080;

        [SerializeField]
        private TransparencySortMode m_transparencySortMode;

        [SerializeField]
        private Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first live enabled camera tagged "MainCamera" on an active object, else the first live camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in GameObject.s_all)
                {
                    foreach (Component c in go.m_components)
                    {
                        if (c is Camera cam && !cam.m_destroyed)
                        {
                            if (cam.isActiveAndEnabled && go.CompareTag("MainCamera"))
                            {
                                return cam;
                            }
                            if (first == null)
                            {
                                first = cam;
                            }
                        }
                    }
                }
                return first;
            }
        }

        public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }
        public bool orthographic { get { return m_orthographic; } set { m_orthographic = value; } }
        public float nearClipPlane { get { return m_nearClipPlane; } set { m_nearClipPlane = value; } }
        public float farClipPlane { get { return m_farClipPlane; } set { m_farClipPlane = value; } }
        public float aspect { get { return m_aspect; } set { m_aspect = value; } }
        public TransparencySortMode transparencySortMode { get { return m_transparencySortMode; } set { m_transparencySortMode = value; } }
        public Color backgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
        public int pixelHeight { get { return m_pixelHeight; } }
        public int pixelWidth { get { return (int)Math.Round(m_pixelHeight * m_aspect); } }

        /// <summary>(0,0) is the bottom-left of the view, (1,1) the top-right; z is the distance from the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = m_orthographicSize;
            float halfWidth = m_orthographicSize * m_aspect;
            return new Vector3(c.x + (position.x * 2f - 1f) * halfWidth, c.y + (position.y * 2f - 1f) * halfHeight, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = m_orthographicSize;
            float halfWidth = m_orthographicSize * m_aspect;
            return new Vector3(((position.x - c.x) / halfWidth + 1f) / 2f, ((position.y - c.y) / halfHeight + 1f) / 2f, position.z - c.z);
        }

        /// <summary>Screen pixels (pixelWidth x pixelHeight) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    /// <summary>
    /// Keeps enabled and bounds. Until bounds are set they are a point at the transform's position.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private bool m_boundsSet;

        [SerializeField]
        private Bounds m_bounds;

        [SerializeField]
        private int m_sortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_sortingOrder; } set { m_sortingOrder = value; } }

        public Bounds bounds
        {
            get { return m_boundsSet ? m_bounds : new Bounds(transform.position, Vector3.zero); }
            set
            {
                m_bounds = value;
                m_boundsSet = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Keeps its sprite and colour.</summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_sprite;

        [SerializeField]
        private Color m_color = Color.white;

        public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }
    }

    /// <summary>An image asset; only its name is kept.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Keeps its list of points.</summary>
    public class LineRenderer : Renderer
    {
        [SerializeField]
        private List<Vector3> m_positions = new List<Vector3>();

        [SerializeField]
        private bool m_useWorldSpace = true;

        public bool useWorldSpace { get { return m_useWorldSpace; } set { m_useWorldSpace = value; } }

        /// <summary>Growing adds points at zero; shrinking drops the last ones.</summary>
        public int positionCount
        {
            get { return m_positions.Count; }
            set
            {
                while (m_positions.Count < value)
                {
                    m_positions.Add(Vector3.zero);
                }
                if (m_positions.Count > value)
                {
                    m_positions.RemoveRange(value, m_positions.Count - value);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_positions.Count; i++)
            {
                m_positions[i] = positions[i];
            }
        }

        /// <summary>Copies up to positions.Length points and returns how many were copied.</summary>
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_positions.Count);
            for (int i = 0; i < n; i++)
            {
                positions[i] = m_positions[i];
            }
            return n;
        }
    }

    /// <summary>Keeps vertices, triangles and bounds.</summary>
    public class Mesh : Object
    {
        [SerializeField]
        private Vector3[] m_vertices = new Vector3[0];

        [SerializeField]
        private int[] m_triangles = new int[0];

        [SerializeField]
        private Bounds m_bounds;

        public Mesh()
        {
        }

        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = value == null ? new int[0] : (int[])value.Clone(); } }
        public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

        public void MarkDynamic()
        {
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0)
            {
                m_bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (Vector3 v in m_vertices)
            {
                b.Encapsulate(v);
            }
            m_bounds = b;
        }
    }

    /// <summary>Holds a mesh; mesh and sharedMesh are the same object here.</summary>
    public class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
        public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }
    }
}
