// Stand-in for UnityEngine (the Unity engine): Object, the base of every engine object, with Destroy, Find and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        DontSave = 52,
    }

    /// <summary>
    /// Base of engine objects. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroying;

        /// <summary>A component's name is its GameObject's name.</summary>
        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.m_gameObject, null))
                {
                    return c.m_gameObject.name;
                }
                return m_name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && !ReferenceEquals(c.m_gameObject, null))
                {
                    c.m_gameObject.name = value;
                    return;
                }
                m_name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        internal static bool isNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = isNull(x);
            bool yNull = isNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !isNull(exists);
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (!ReferenceEquals(other, null) && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // ---- destroying ----

        /// <summary>Destroys at once. A GameObject takes its components and children with it: OnDisable, then OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            Lifecycle.destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>Does nothing: scenes are never unloaded here.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Live components of the type on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in GameObject.s_all)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && c is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        // ---- instantiating ----

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its components and children; references
        /// inside the copied hierarchy point to the copies. Awake and OnEnable run on active copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, null);
        }

        /// <summary>The copy keeps the original's local position, rotation and scale under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, parent);
        }
    }

    /// <summary>
    /// Thrown by engine code; the game throws it too.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
