// Stand-in for UnityEngine (the Unity engine): 2D trigger messages. There is no physics: once a frame,
// before Update, box colliders whose bounds overlap, one of them a trigger, are sent OnTriggerEnter2D;
// OnTriggerExit2D follows when they part or one of them is disabled, deactivated or destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The touching collider pairs of the last frame; PlayerLoop.tick calls step.
    /// </summary>
    internal static class Triggers
    {
        private static List<BoxCollider2D[]> s_pairs = new List<BoxCollider2D[]>();

        static Triggers()
        {
            PlayerLoop.addResetHook(() => s_pairs.Clear());
        }

        internal static void step()
        {
            List<BoxCollider2D> live = new List<BoxCollider2D>(Object.FindObjectsOfType<BoxCollider2D>());
            live.RemoveAll(box => !box.enabled);
            List<BoxCollider2D[]> now = new List<BoxCollider2D[]>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if ((live[i].isTrigger || live[j].isTrigger) && overlap(live[i].bounds, live[j].bounds))
                    {
                        now.Add(new[] { live[i], live[j] });
                    }
                }
            }
            List<BoxCollider2D[]> before = s_pairs;
            s_pairs = now;
            foreach (BoxCollider2D[] pair in before)
            {
                if (!now.Exists(p => p[0] == pair[0] && p[1] == pair[1]))
                {
                    send(pair, "OnTriggerExit2D");
                }
            }
            foreach (BoxCollider2D[] pair in now)
            {
                if (!before.Exists(p => p[0] == pair[0] && p[1] == pair[1]))
                {
                    send(pair, "OnTriggerEnter2D");
                }
            }
        }

        private static bool overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        /// <summary>Each side that is still live gets the message with the other collider.</summary>
        private static void send(BoxCollider2D[] pair, string message)
        {
            for (int i = 0; i < 2; i++)
            {
                if (pair[i].isActiveAndEnabled)
                {
                    pair[i].gameObject.SendMessage(message, pair[1 - i]);
                }
            }
        }
    }
}
