// Stand-in for UnityEngine (the Unity engine): the engine's frame loop (PlayerLoop) and Time.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: the program and the tests call these; nothing runs by itself.
    /// </summary>
    public static class PlayerLoop
    {
        private static readonly List<Action<float>> s_tickHooks = new List<Action<float>>();
        private static readonly List<Action> s_resetHooks = new List<Action>();

        /// <summary>
        /// One frame: advances Time; for the live enabled MonoBehaviours on active objects at that moment,
        /// Start (once), the trigger messages, Update and LateUpdate; then resumes coroutines whose wait is over; then advances
        /// tweens and other per-tick work.
        /// </summary>
        public static void tick(float deltaTime)
        {
            Time.advance(deltaTime);

            List<MonoBehaviour> behaviours = liveBehaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.m_started && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    Messages.send(b, "Start");
                }
            }
            Triggers.step();
            runPhase(behaviours, "Update");
            runPhase(behaviours, "LateUpdate");

            CoroutineRunner.resumeAll();

            foreach (Action<float> hook in s_tickHooks.ToArray())
            {
                hook(deltaTime);
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every live enabled MonoBehaviour on an active object.</summary>
        public static void sendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in liveBehaviours())
            {
                if (b.isActiveAndEnabled)
                {
                    Messages.send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Sends OnApplicationQuit to every live enabled MonoBehaviour on an active object.</summary>
        public static void sendApplicationQuit()
        {
            runPhase(liveBehaviours(), "OnApplicationQuit", false);
        }

        /// <summary>
        /// A fresh engine: every GameObject and component ends without messages, coroutines and tweens
        /// stop, loaded assets and PlayerPrefs are cleared, Time is 0 and the active scene is "Init".
        /// </summary>
        public static void reset()
        {
            Lifecycle.destroyAllSilently();
            CoroutineRunner.clear();
            foreach (Action hook in s_resetHooks.ToArray())
            {
                hook();
            }
            PlayerPrefs.DeleteAll();
            Resources.clearCache();
            Time.reset();
            SceneManager.s_activeSceneName = "Init";
        }

        private static void runPhase(List<MonoBehaviour> behaviours, string message, bool startedOnly = true)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if ((b.m_started || !startedOnly) && b.isActiveAndEnabled)
                {
                    Messages.send(b, message);
                }
            }
        }

        private static List<MonoBehaviour> liveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        result.Add(mb);
                    }
                }
            }
            return result;
        }

        /// <summary>Per-tick work of other stand-ins (e.g. DOTween), called after coroutines.</summary>
        internal static void addTickHook(Action<float> hook)
        {
            s_tickHooks.Add(hook);
        }

        /// <summary>Clears other stand-ins' state on reset.</summary>
        internal static void addResetHook(Action hook)
        {
            s_resetHooks.Add(hook);
        }
    }

    /// <summary>
    /// Frame time, advanced only by PlayerLoop.tick.
    /// </summary>
    public static class Time
    {
        internal static double s_time;
        private static float s_deltaTime;
        private static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }

        internal static void advance(float deltaTime)
        {
            s_deltaTime = deltaTime;
            s_time += deltaTime;
            s_frameCount++;
        }

        internal static void reset()
        {
            s_time = 0.0;
            s_deltaTime = 0f;
            s_frameCount = 0;
        }
    }
}
