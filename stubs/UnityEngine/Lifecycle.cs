// Stand-in for UnityEngine (the Unity engine): internal object lifecycle (activation, destruction) and message calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds message methods (private, protected or public, also on base classes) and calls them.
    /// Exceptions thrown by game code pass through unwrapped.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_cache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo find(Type type, string name, Type argType = null)
        {
            var key = (type, name, argType);
            if (s_cache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            Type[] args = argType == null ? Type.EmptyTypes : new[] { argType };
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            }
            s_cache[key] = found;
            return found;
        }

        /// <summary>A method taking one parameter that value fits, else one taking none.</summary>
        internal static MethodInfo findForValue(Type type, string name, object value)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        return m;
                    }
                }
            }
            return find(type, name);
        }

        internal static void send(object target, string name)
        {
            MethodInfo m = find(target.GetType(), name);
            if (m != null)
            {
                invoke(target, m, null);
            }
        }

        internal static void send(object target, string name, bool arg)
        {
            MethodInfo m = find(target.GetType(), name, typeof(bool));
            if (m != null)
            {
                invoke(target, m, new object[] { arg });
            }
        }

        internal static void invoke(object target, MethodInfo m, object[] args)
        {
            // An exception from a message method reaches the caller and ends the rest of that loop
            // or call, unlike Unity, which logs the exception and goes on calling the other
            // scripts.
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>
    /// Activation and destruction of GameObjects and components.
    /// </summary>
    internal static class Lifecycle
    {
        /// <summary>go has just become active in the hierarchy: Awake / OnEnable down the tree.</summary>
        internal static void activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                activateComponent(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    activate(child.m_gameObject);
                }
            }
        }

        internal static void activateComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.activate();
            }
        }

        /// <summary>go has just stopped being active in the hierarchy: OnDisable down the tree.</summary>
        internal static void deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    mb.deactivate();
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf)
                {
                    deactivate(child.m_gameObject);
                }
            }
        }

        internal static void destroy(Object obj)
        {
            if (Object.isNull(obj) || obj.m_destroying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                destroyGameObject(go);
            }
            else if (obj is Component c)
            {
                // Nothing here refuses a Transform, unlike Unity, which logs an error and keeps
                // the Transform when Destroy is called on it.
                destroyComponent(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void destroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            collect(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_destroying = true;
            }
            if (go.activeInHierarchy)
            {
                deactivate(go);
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    c.m_destroying = true;
                    if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed)
                    {
                        Messages.send(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = go.m_transform.m_parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.removeChild(go.m_transform);
            }
            foreach (GameObject g in tree)
            {
                int i = GameObject.s_all.FindIndex(x => ReferenceEquals(x, g));
                if (i >= 0)
                {
                    GameObject.s_all.RemoveAt(i);
                }
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
                g.m_destroyed = true;
            }
        }

        private static void collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                collect(child.m_gameObject, tree);
            }
        }

        private static void destroyComponent(Component c)
        {
            c.m_destroying = true;
            if (c is MonoBehaviour mb)
            {
                mb.deactivate();
                if (mb.m_awoken)
                {
                    Messages.send(mb, "OnDestroy");
                }
            }
            GameObject go = c.m_gameObject;
            if (!ReferenceEquals(go, null))
            {
                int i = go.m_components.FindIndex(x => ReferenceEquals(x, c));
                if (i >= 0)
                {
                    go.m_components.RemoveAt(i);
                }
            }
            c.m_destroyed = true;
        }

        /// <summary>Ends every GameObject and component without any message (PlayerLoop.reset).</summary>
        internal static void destroyAllSilently()
        {
            foreach (GameObject go in GameObject.s_all)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            GameObject.s_all.Clear();
        }
    }
}
