// Stand-in for UnityEngine.Events (the Unity engine's events): UnityAction delegates and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added at run time; a copied object gets an empty event.</summary>
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_listeners.RemoveAll(l => l == call);
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction l in m_listeners.ToArray())
            {
                l();
            }
        }
    }

    /// <summary>Listeners added at run time; a copied object gets an empty event.</summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            m_listeners.RemoveAll(l => l == call);
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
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
