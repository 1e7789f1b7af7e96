// Stand-in for UnityEngine.Events (the Unity engine's events): the UnityAction delegate and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time; a copied object gets an empty event.</summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> l in m_listeners.ToArray())
            {
                l(arg0);
            }
        }
    }
}
