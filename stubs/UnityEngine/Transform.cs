// Stand-in for UnityEngine (the Unity engine): Transform, the position, rotation, scale and parent of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Local position, rotation and scale under an optional parent. World position is the parent's
    /// position plus the parent's rotation applied to localPosition scaled by the parent's lossyScale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 localPoint)
        {
            // Here the point is scaled by the accumulated lossyScale and then rotated. Unity
            // applies the full local-to-world matrix, so the two give different results once a
            // rotated ancestor has a non-uniform scale.
            return position + rotation * Vector3.Scale(lossyScale, localPoint);
        }

        public Vector3 InverseTransformPoint(Vector3 worldPoint)
        {
            return divide(Quaternion.Inverse(rotation) * (worldPoint - position), lossyScale);
        }

        private static Vector3 divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        // ---- hierarchy ----

        /// <summary>Setting the parent keeps the world position, like SetParent.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>
        /// Moves under p keeping the world position, rotation and scale; runs OnEnable / OnDisable when
        /// activeInHierarchy changes.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, m_parent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;

            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.removeChild(this);
            }
            // Unlike Unity, no OnTransformParentChanged or OnTransformChildrenChanged message is
            // sent when the parent changes here.
            m_parent = p;
            if (!ReferenceEquals(p, null))
            {
                p.m_children.Add(this);
            }

            position = worldPosition;
            rotation = worldRotation;
            m_localScale = ReferenceEquals(p, null) ? worldScale : divide(worldScale, p.lossyScale);

            bool nowActive = m_gameObject.activeInHierarchy;
            if (!wasActive && nowActive)
            {
                Lifecycle.activate(m_gameObject);
            }
            else if (wasActive && !nowActive)
            {
                Lifecycle.deactivate(m_gameObject);
            }
        }

        internal void removeChild(Transform child)
        {
            int i = m_children.FindIndex(c => ReferenceEquals(c, child));
            if (i >= 0)
            {
                m_children.RemoveAt(i);
            }
        }

        /// <summary>Finds a child by name; "a/b" goes down a path.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>Enumerates the children as they are when enumeration starts.</summary>
        public IEnumerator GetEnumerator()
        {
            // Unity's enumerator reads the children by index while it runs, so changing the
            // children during a loop can skip or repeat one there but not here.
            return m_children.ToArray().GetEnumerator();
        }
    }
}
