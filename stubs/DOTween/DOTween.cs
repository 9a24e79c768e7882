// Replacement for DG.Tweening (DOTween): tweens that really interpolate on each frame of the engine
// stand-in and call OnComplete when done; only the members the game calls, and LoopType.Restart as
// the default loop type.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// There is no Incremental value, which DOTween's own LoopType also has.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only Linear exists here, while DOTween's Ease offers many curves.
    /// </summary>
    public enum Ease
    {
        Linear
    }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public class Tween
    {
        internal UnityEngine.Object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal bool m_Active = true;
        internal TweenCallback m_OnComplete;
        internal Action<float> m_Apply;

        // Moves the tween on by dt; a finished tween applies its end value and calls OnComplete.
        internal void Step(float dt)
        {
            if (m_Target is UnityEngine.Object target && target == null)
            {
                m_Active = false;
                return;
            }
            m_Elapsed += dt;
            if (m_Loops >= 0 && m_Elapsed >= m_Duration * m_Loops)
            {
                Complete();
                return;
            }
            int loop = m_Duration <= 0 ? 0 : (int)(m_Elapsed / m_Duration);
            float t = m_Duration <= 0 ? 1 : (m_Elapsed - loop * m_Duration) / m_Duration;
            m_Apply(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
        }

        internal void Complete()
        {
            m_Active = false;
            m_Apply(m_LoopType == LoopType.Yoyo && m_Loops % 2 == 0 ? 0 : 1);
            m_OnComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Play(null, duration, t => setter(Mathf.Lerp(start, endValue, t)));
        }

        internal static Tweener Play(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tweener { m_Target = target, m_Duration = duration, m_Apply = apply };
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active)
                {
                    tween.Step(dt);
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        internal static void Clear()
        {
            s_Tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Play(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.z;
            return DOTween.Play(target, duration, t => target.localPosition = new Vector3(target.localPosition.x, target.localPosition.y, Mathf.Lerp(start, endValue, t)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTween.Play(target, duration, t => target.localScale = Vector3.Lerp(start, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Play(target, duration, t => target.color = Color.Lerp(start, endValue, t));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            Color start = target.color;
            return DOTween.Play(target, duration, t => target.color = new Color(start.r, start.g, start.b, Mathf.Lerp(start.a, endValue, t)));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return DOTween.Play(target, duration, t => target.fillAmount = Mathf.Lerp(start, endValue, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        /// <summary>
        /// The ease argument is ignored, so every tween moves linearly, unlike DOTween, which
        /// applies the given ease and otherwise defaults to OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }

    // Kill and IsPlaying accept a null tween, as the game calls them before any tween exists.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.m_Active)
            {
                if (complete)
                {
                    t.Complete();
                }
                t.m_Active = false;
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.m_Active;
        }
    }
}
