// Stand-in for UnityEngine (the Unity engine): Object, the base of every engine object, with Destroy, Find and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    /// <summary>
    /// Base of engine objects. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private static int s_nextInstanceId;

        /// <summary>Every object not yet destroyed, so PlayerLoop.reset can end them all.</summary>
        internal static readonly HashSet<Object> s_live = new HashSet<Object>(ReferenceEqualityComparer.Instance);

        private readonly int m_instanceId;
        private string m_name = "";
        private HideFlags m_hideFlags;
        internal bool m_destroyed;
        internal bool m_destroying;

        public Object()
        {
            m_instanceId = ++s_nextInstanceId;
            s_live.Add(this);
        }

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

        public HideFlags hideFlags { get { return m_hideFlags; } set { m_hideFlags = value; } }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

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
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- destroying ----

        /// <summary>
        /// Destroys at once (t = 0) or on the first PlayerLoop.tick at or after t seconds. A GameObject
        /// takes its components and children with it: OnDisable, then OnDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (isNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                PlayerLoop.scheduleDestroy(obj, t);
                return;
            }
            Lifecycle.destroy(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            Destroy(obj);
        }

        /// <summary>Only marks the object; scenes are never unloaded here.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (isNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                go.m_dontDestroyOnLoad = true;
            }
        }

        // ---- finding ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T), false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in findAll(typeof(T), includeInactive, false))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            List<Object> found = findAll(type, includeInactive, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return findAll(type, false, false).ToArray();
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return findAll(type, includeInactive, false).ToArray();
        }

        /// <summary>Live components (and GameObjects) of the type on active objects, in creation order.</summary>
        private static List<Object> findAll(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly)
                        {
                            return result;
                        }
                    }
                }
                if (firstOnly && result.Count > 0)
                {
                    return result;
                }
            }
            return result;
        }

        // ---- instantiating ----

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its components and children; references
        /// inside the copied hierarchy point to the copies. Awake and OnEnable run on active copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>The copy keeps the original's local position, rotation and scale under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)ObjectCloner.instantiate(original, parent, false, true, position, rotation);
        }

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }
    }

    /// <summary>
    /// Thrown by engine code; the game throws it too.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
