// Stand-in for UnityEngine (the Unity engine): ScriptableObject, a data asset object.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A data asset. CreateInstance runs Awake then OnEnable; Resources.Load fills one from JSON first.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.awakeAndEnable();
            return so;
        }

        internal void awakeAndEnable()
        {
            Messages.send(this, "Awake");
            Messages.send(this, "OnEnable");
        }
    }
}
