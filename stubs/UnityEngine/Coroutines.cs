// Stand-in for UnityEngine (the Unity engine): coroutines and what they can yield (WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes on the first tick where Time.time reaches the start time plus seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>Resumes on the next tick.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A finished operation (scene loads complete at once here).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>
    /// A running routine of a MonoBehaviour; yield it to wait until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_yieldFrame;
        internal double m_resumeTime = -1.0;
        internal Coroutine m_waitFor;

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

        internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_running.Add(co);
            step(co);
            return co;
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
            object current = co.m_routine.Current;
            co.m_yieldFrame = Time.frameCount;
            co.m_resumeTime = -1.0;
            co.m_waitFor = null;
            if (current is WaitForSeconds wait)
            {
                co.m_resumeTime = Time.s_time + wait.m_Seconds;
            }
            else if (current is Coroutine other)
            {
                co.m_waitFor = other;
            }
            else if (current is IEnumerator nested)
            {
                co.m_waitFor = start(co.m_owner, nested);
            }
        }

        private static void finish(Coroutine co)
        {
            co.m_done = true;
            int i = s_running.FindIndex(x => ReferenceEquals(x, co));
            if (i >= 0)
            {
                s_running.RemoveAt(i);
            }
        }

        private static bool ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_yieldFrame)
            {
                return false;
            }
            if (co.m_resumeTime >= 0.0 && Time.s_time + 1e-6 < co.m_resumeTime)
            {
                return false;
            }
            return co.m_waitFor == null || co.m_waitFor.m_done;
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
                if (owner.m_destroyed || ReferenceEquals(owner.m_gameObject, null) || !owner.m_gameObject.activeInHierarchy)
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

        internal static void stop(Coroutine co)
        {
            if (co != null && !co.m_done)
            {
                finish(co);
            }
        }

        internal static void stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return;
            }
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

        internal static void stopAllOn(GameObject go)
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (ReferenceEquals(co.m_owner.m_gameObject, go))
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
