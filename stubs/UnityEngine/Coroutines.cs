// Stand-in for UnityEngine (the Unity engine): coroutines and what they can yield (WaitForSeconds, WaitForEndOfFrame).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Resumes on the first tick where Time.time reaches the start time plus seconds.</summary>
    public sealed class WaitForSeconds
    {
        /// <summary>
        /// Runs coroutines, pausing each after a yield until a later PlayerLoop tick. Every yielded
        /// value other than WaitForSeconds, WaitForEndOfFrame included, resumes on the next tick,
        /// whereas Unity resumes WaitForEndOfFrame at the end of the same frame, after rendering.
        /// </summary>
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Resumes on the next tick.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// A running routine of a MonoBehaviour.
    /// </summary>
    internal sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_yieldFrame;
        internal double m_resumeTime = -1.0;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    /// <summary>
    /// Runs coroutines: a step at StartCoroutine, then one step per tick once its wait is over.
    /// </summary>
    internal static class CoroutineRunner
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static void start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_running.Add(co);
            step(co);
        }

        private static void step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_routine.MoveNext();
            }
            catch
            {
                finish(co);
                throw;
            }
            if (co.m_done)
            {
                return;
            }
            if (!more)
            {
                finish(co);
                return;
            }
            co.m_yieldFrame = Time.frameCount;
            co.m_resumeTime = co.m_routine.Current is WaitForSeconds wait ? Time.s_time + wait.m_Seconds : -1.0;
        }

        private static void finish(Coroutine co)
        {
            co.m_done = true;
            s_running.Remove(co);
        }

        private static bool ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_yieldFrame)
            {
                return false;
            }
            return co.m_resumeTime < 0.0 || Time.s_time + 1e-6 >= co.m_resumeTime;
        }

        /// <summary>One pass of PlayerLoop.tick: steps every routine whose wait is over.</summary>
        internal static void resumeAll()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                MonoBehaviour owner = co.m_owner;
                if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
                {
                    finish(co);
                    continue;
                }
                if (ready(co))
                {
                    step(co);
                }
            }
        }

        internal static void stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner) && ReferenceEquals(co.m_routine, routine))
                {
                    finish(co);
                }
            }
        }

        internal static void stopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    finish(co);
                }
            }
        }

        internal static void clear()
        {
            foreach (Coroutine co in s_running)
            {
                co.m_done = true;
            }
            s_running.Clear();
        }
    }
}
