// Stand-in for UnityEngine (the Unity engine): GameObject, a named node holding components, with activation.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject has a Transform. Adding a component runs its Awake then OnEnable when the object
    /// is active in the hierarchy, otherwise when it first becomes active.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>Live GameObjects in creation order.</summary>
        internal static readonly List<GameObject> s_all = new List<GameObject>();

        /// <summary>
        /// Holds an object's components in the order they were added, with the Transform first, and
        /// answers lookups, activation and messages from that list and the children's. The tag
        /// setter takes any string, whereas Unity throws for a tag that is not defined.
        /// </summary>
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            attach(m_transform);
            s_all.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform p = m_transform.m_parent;
                return ReferenceEquals(p, null) || p.m_gameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs OnEnable / OnDisable on enabled behaviours down the hierarchy when that changes.</summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Lifecycle.activate(this);
            }
            else if (was && !now)
            {
                Lifecycle.deactivate(this);
            }
        }

        internal void attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        // ---- adding components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)addComponent(typeof(T));
        }

        /// <summary>Components named by [RequireComponent] on the type are added first when missing.</summary>
        private Component addComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    addComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            attach(c);
            if (activeInHierarchy)
            {
                Lifecycle.activateComponent(c);
            }
            return c;
        }

        // ---- getting components ----

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>Depth-first from this object; only active objects unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Component c = findInChildren(this, typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type)
        {
            return findInChildren(this, type, false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            collectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static Component findInChildren(GameObject g, Type type, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return null;
            }
            Component own = g.GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in g.m_transform.m_children)
            {
                Component c = findInChildren(child.m_gameObject, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        private static void collectInChildren<T>(GameObject g, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !g.activeInHierarchy)
            {
                return;
            }
            found.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.m_transform.m_children)
            {
                collectInChildren(child.m_gameObject, includeInactive, found);
            }
        }

        // ---- messages ----

        /// <summary>Calls the named method (with value, or with no argument) on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value)
        {
            // When no MonoBehaviour here has the method, nothing happens, whereas Unity's
            // SendMessage by default logs an error that the message has no receiver.
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = Messages.findForValue(c.GetType(), methodName, value);
                if (m != null)
                {
                    Messages.invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }
    }
}
