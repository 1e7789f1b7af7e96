// Stand-in for UnityEngine (the Unity engine): internal serialization rules and the copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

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
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && isSerializableType(t.GetElementType());
            }
            if (isList(t))
            {
                return isSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t.IsGenericTypeDefinition)
            {
                return false;
            }
            if (t.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool isList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A new instance running field initializers when there is a parameterless constructor.</summary>
        internal static object create(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }

    /// <summary>
    /// Object.Instantiate: copies serialized field values, remapping references into the copied hierarchy.
    /// </summary>
    internal static class ObjectCloner
    {
        private const int MaxDepth = 10;

        internal static Object instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (Object.isNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject root = original as GameObject;
            if (root == null)
            {
                Component component = original as Component;
                if (component == null)
                {
                    return cloneAsset(original);
                }
                root = component.gameObject;
                if (root == null)
                {
                    throw new ArgumentException("The component to instantiate is not attached to a GameObject.");
                }
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy = cloneTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (var pair in pairs)
            {
                copyFields(pair.from, pair.to, map, 0);
            }

            Transform t = copy.m_transform;
            if (parent == null || worldPositionStays)
            {
                t.m_localPosition = root.m_transform.position;
                t.m_localRotation = root.m_transform.rotation;
            }
            if (parent != null && worldPositionStays)
            {
                t.m_localScale = root.m_transform.lossyScale;
            }
            if (parent != null)
            {
                t.reparent(parent, worldPositionStays, false);
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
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
            g.layer = source.layer;
            g.hideFlags = source.hideFlags;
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
                cc.hideFlags = c.hideFlags;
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

        /// <summary>A ScriptableObject or other asset: a copy of its serialized fields; Awake / OnEnable for a ScriptableObject.</summary>
        private static Object cloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            copyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            copy.hideFlags = original.hideFlags;
            if (copy is ScriptableObject so)
            {
                so.awakeAndEnable();
            }
            return copy;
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
            object copy = SerializationRules.create(t);
            copyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
