// Stand-in for UnityEngine (the Unity engine): MonoBehaviour, the base of game scripts, with coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Game script base. Message methods (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
    /// OnDestroy, OnApplicationPause, OnApplicationQuit) are found by reflection and called by the
    /// lifecycle and PlayerLoop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;

        internal override void enabledChanged()
        {
            if (!m_awoken || m_destroyed || m_destroying)
            {
                return;
            }
            if (enabled)
            {
                if (!m_enableCalled && m_gameObject.activeInHierarchy)
                {
                    m_enableCalled = true;
                    Messages.send(this, "OnEnable");
                }
            }
            else if (m_enableCalled)
            {
                m_enableCalled = false;
                Messages.send(this, "OnDisable");
            }
        }

        /// <summary>Awake once, then OnEnable when enabled.</summary>
        internal void activate()
        {
            if (m_destroyed || m_destroying)
            {
                return;
            }
            if (!m_awoken)
            {
                m_awoken = true;
                Messages.send(this, "Awake");
            }
            if (enabled && !m_enableCalled && !m_destroyed && m_gameObject.activeInHierarchy)
            {
                m_enableCalled = true;
                Messages.send(this, "OnEnable");
            }
        }

        /// <summary>Stops its coroutines and runs OnDisable if OnEnable ran.</summary>
        internal void deactivate()
        {
            CoroutineRunner.stopAll(this);
            if (m_enableCalled)
            {
                m_enableCalled = false;
                Messages.send(this, "OnDisable");
            }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; PlayerLoop.tick resumes it. Fails when the
        /// object is inactive, like the engine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (m_destroyed || ReferenceEquals(m_gameObject, null) || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            CoroutineRunner.start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            CoroutineRunner.stop(this, routine);
        }
    }
}
