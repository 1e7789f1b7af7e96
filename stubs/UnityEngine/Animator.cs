// Stand-in for UnityEngine (the Unity engine): Animator and Animation; they keep what was asked, nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the triggers set since the last ResetTrigger; no state machine runs.</summary>
    public class Animator : Behaviour
    {
        private readonly HashSet<string> m_triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            m_triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_triggers.Remove(name);
        }
    }

    /// <summary>A legacy animation component; only enabled is used.</summary>
    public class Animation : Behaviour
    {
    }
}
