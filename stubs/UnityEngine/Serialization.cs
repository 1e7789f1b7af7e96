// Stand-in for UnityEngine (the Unity engine): internal serialization rules and the copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Which fields the engine serializes: public or [SerializeField], not static, readonly or
    /// [NonSerialized], of a type it can store (primitives, strings, enums, engine objects, engine
    /// structs, [Serializable] classes and structs of the game, and arrays / List of those).
    /// </summary>
    internal static class SerializationRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Serialized fields of the type, base classes first.</summary>
        internal static FieldInfo[] fields(Type type)
        {
            if (s_fields.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> result = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (isSerialized(f))
                    {
                        result.Add(f);
                    }
                }
            }
            FieldInfo[] array = result.ToArray();
            s_fields[type] = array;
            return array;
        }

        private static bool isSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return isSerializableType(f.FieldType);
        }

        internal static bool isSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Nested arrays and lists (such as int[][] or List<List<int>>) and
                // multidimensional arrays pass this check and are copied. Unity serializes none of
                // these, so a Unity copy would not carry their values.
                return isSerializableType(t.GetElementType());
            }
            if (isList(t))
            {
                return isSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool isList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }
    }

    /// <summary>
    /// Object.Instantiate: copies serialized field values, remapping references into the copied hierarchy.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;

        /// <summary>Without a parent the copy is placed at the original's world position and rotation.</summary>
        internal static Object instantiate(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy = cloneTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (var pair in pairs)
            {
                copyFields(pair.from, pair.to, map, 0);
            }

            Transform t = copy.m_transform;
            if (parent == null)
            {
                t.m_localPosition = root.m_transform.position;
                t.m_localRotation = root.m_transform.rotation;
            }
            else
            {
                t.m_parent = parent;
                parent.m_children.Add(t);
            }

            if (copy.activeInHierarchy)
            {
                Lifecycle.activate(copy);
            }
            return map[original];
        }

        private static GameObject cloneTree(GameObject source, Transform parentCopy, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(source.name);
            g.m_activeSelf = source.m_activeSelf;
            g.tag = source.tag;
            map[source] = g;

            Transform st = source.m_transform;
            Transform gt = g.m_transform;
            map[st] = gt;
            gt.m_localPosition = st.m_localPosition;
            gt.m_localRotation = st.m_localRotation;
            gt.m_localScale = st.m_localScale;
            if (parentCopy != null)
            {
                gt.m_parent = parentCopy;
                parentCopy.m_children.Add(gt);
            }

            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                g.attach(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (Transform child in st.m_children)
            {
                cloneTree(child.m_gameObject, gt, map, pairs);
            }
            return g;
        }

        internal static void copyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializationRules.fields(source.GetType()))
            {
                f.SetValue(target, cloneValue(f.GetValue(source), map, depth));
            }
        }

        private static object cloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class of the game stays null in this copy. Unity's
            // serializer does not keep null for such fields and gives the copy a new default
            // instance instead.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array result = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    result.SetValue(cloneValue(source.GetValue(i), map, depth + 1), i);
                }
                return result;
            }
            if (SerializationRules.isList(t))
            {
                IList result = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    result.Add(cloneValue(item, map, depth + 1));
                }
                return result;
            }
            if (depth >= MaxDepth || (t.IsValueType && t.Namespace == "UnityEngine"))
            {
                return value;
            }
            object copy = Activator.CreateInstance(t, true);
            copyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
