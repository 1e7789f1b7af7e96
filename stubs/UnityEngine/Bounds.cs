// Stand-in for UnityEngine (the Unity engine): Bounds (axis-aligned box) and Rect (2D rectangle).
using System;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box kept as centre and extents (half size).
    /// </summary>
    [Serializable]
    public struct Bounds
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private Vector3 m_Extent;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extent = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } }
        public Vector3 extents { get { return m_Extent; } }
        public Vector3 size { get { return m_Extent * 2f; } }
        public Vector3 min { get { return m_Center - m_Extent; } }
        public Vector3 max { get { return m_Center + m_Extent; } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extent = (max - min) * 0.5f;
            m_Center = min + m_Extent;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.center - bounds.extents);
            Encapsulate(bounds.center + bounds.extents);
        }
    }

    /// <summary>
    /// A 2D rectangle; only its size is kept (nothing reads its position).
    /// </summary>
    [Serializable]
    public struct Rect
    {
        [SerializeField]
        private float m_Width;

        [SerializeField]
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_Width = width;
            m_Height = height;
        }

        public float width { get { return m_Width; } }
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }
    }
}
