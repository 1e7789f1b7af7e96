// Stand-in for DOTween (DG.Tweening): tweens move a value linearly toward its end value as PlayerLoop.tick advances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// A running tween. Its start value is read on the first tick; each tick moves it linearly by
    /// deltaTime / duration; at the end it calls onComplete once. A zero duration ends on the next tick.
    /// A tween whose target is destroyed stops silently.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal float m_duration;
        internal float m_elapsed;
        internal bool m_started;

        internal abstract bool targetAlive();

        internal abstract void startup();

        internal abstract void apply(float t);
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>A tween of one value read and written through delegates.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly UnityEngine.Object m_target;
        private readonly Func<T> m_getter;
        private readonly Action<T> m_setter;
        private readonly Func<T, T, float, T> m_lerp;
        private readonly T m_endValue;
        private T m_startValue;

        internal ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
        {
            m_target = target;
            m_getter = getter;
            m_setter = setter;
            m_lerp = lerp;
            m_endValue = endValue;
            m_duration = duration;
            TweenManager.add(this);
        }

        internal override bool targetAlive()
        {
            return m_target != null;
        }

        internal override void startup()
        {
            m_startValue = m_getter();
        }

        internal override void apply(float t)
        {
            m_setter(t >= 1f ? m_endValue : m_lerp(m_startValue, m_endValue, t));
        }
    }

    /// <summary>Advances tweens from PlayerLoop.tick; PlayerLoop.reset drops them.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> s_tweens = new List<Tween>();

        static TweenManager()
        {
            UnityEngine.PlayerLoop.addTickHook(update);
            UnityEngine.PlayerLoop.addResetHook(() => s_tweens.Clear());
        }

        internal static void add(Tween tween)
        {
            s_tweens.Add(tween);
        }

        private static void update(float deltaTime)
        {
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (!tween.targetAlive())
                {
                    s_tweens.Remove(tween);
                    continue;
                }
                if (!tween.m_started)
                {
                    tween.m_started = true;
                    tween.startup();
                }
                tween.m_elapsed += deltaTime;
                // Progress is applied linearly with no easing. Real DOTween uses its default ease,
                // OutQuad, unless another ease is set.
                float t = tween.m_duration <= 0f ? 1f : Math.Min(1f, tween.m_elapsed / tween.m_duration);
                tween.apply(t);
                if (t >= 1f)
                {
                    s_tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, Vector3.LerpUnclamped, endValue, duration);
        }

        /// <summary>Rotates to the world euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v, lerpAngles, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, Vector3.LerpUnclamped, new Vector3(endValue, endValue, endValue), duration);
        }

        private static Vector3 lerpAngles(Vector3 from, Vector3 to, float t)
        {
            return new Vector3(
                from.x + Mathf.DeltaAngle(from.x, to.x) * t,
                from.y + Mathf.DeltaAngle(from.y, to.y) * t,
                from.z + Mathf.DeltaAngle(from.z, to.z) * t);
        }
    }

    public static class ShortcutExtensions43
    {
        /// <summary>Tweens the alpha of the renderer's colour.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener<float>(
                target,
                () => target.color.a,
                a =>
                {
                    Color c = target.color;
                    c.a = a;
                    target.color = c;
                },
                (a, b, t) => a + (b - a) * t,
                endValue,
                duration);
        }
    }

    /// <summary>
    /// Only OnComplete is offered here, so settings such as SetEase or SetDelay from the real
    /// library have no counterpart in this stub.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
