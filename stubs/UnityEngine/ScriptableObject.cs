// Stand-in for UnityEngine (the Unity engine): ScriptableObject, a data asset object.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data asset. CreateInstance runs Awake then OnEnable; Resources.Load fills one from JSON first.
    /// </summary>
    public class ScriptableObject : Object
    {
        internal bool m_enableCalled;

        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = createUninitialized(type);
            so.awakeAndEnable();
            return so;
        }

        internal static ScriptableObject createUninitialized(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("CreateInstance asking for invalid type " + type);
            }
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }

        internal void awakeAndEnable()
        {
            Messages.send(this, "Awake");
            if (!m_destroyed)
            {
                m_enableCalled = true;
                Messages.send(this, "OnEnable");
            }
        }
    }
}
