// Stand-in for UnityEngine (the Unity engine): Component (attached to a GameObject) and Behaviour (can be enabled).

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject; the GetComponent family passes through to it.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return ReferenceEquals(m_gameObject, null) ? null : m_gameObject.m_transform; } }

        public bool CompareTag(string tag)
        {
            return m_gameObject.tag == tag;
        }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>The first T on this object or its nearest ancestor that has one.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.m_parent)
            {
                T found = t.m_gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    /// <summary>
    /// A component that can be enabled and disabled; for a MonoBehaviour that runs OnEnable / OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                enabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_destroyed && !ReferenceEquals(m_gameObject, null) && m_gameObject.activeInHierarchy; }
        }

        internal virtual void enabledChanged()
        {
        }
    }
}
