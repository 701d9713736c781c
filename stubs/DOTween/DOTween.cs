// Stand-in for DOTween (Demigiant's tweening engine): tweens that change their target's value over their duration on
// the player loop (after Update, by Time.deltaTime), eased; sequences of joined tweens; completion callbacks; waiting.
namespace DG.Tweening
{
    using System;
    using System.Collections.Generic;
    using DG.Tweening.Core;
    using UnityEngine;
    using Object = UnityEngine.Object;

    public delegate void TweenCallback();

    // DOTween's numbering; OutQuad is its default ease.
    public enum Ease
    {
        OutQuad = 6,
        InOutQuad = 7,
    }

    /// <summary>
    /// Plays from its creation: each frame its time moves on and its value is set; at the end it completes (OnComplete)
    /// and is killed. A tween whose target object is destroyed is killed without completing.
    /// </summary>
    public abstract class Tween
    {
        internal float m_Duration;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal Object m_Target;
        internal bool m_Nested;
        private float m_Elapsed;
        private bool m_Active = true;
        private bool m_Complete;

        /// <summary>Stops it (a tween inside a sequence is stopped by its sequence); with complete, it first jumps to its end and completes.</summary>
        public void Kill(bool complete = false)
        {
            if (!m_Active || m_Nested) return;
            if (complete) Finish();
            Stop();
        }

        /// <summary>Waits until it has completed or been killed.</summary>
        public CustomYieldInstruction WaitForCompletion() => new WaitWhile(() => m_Active && !m_Complete);

        // Sets the value at this time (seconds from the start, within the duration).
        internal abstract void Goto(float time);

        internal virtual void Stop()
        {
            m_Active = false;
            DOTween.s_Playing.Remove(this);
        }

        internal void Advance(float deltaTime)
        {
            if (!ReferenceEquals(m_Target, null) && !m_Target)
            {
                Stop();
                return;
            }

            m_Elapsed += deltaTime;
            Goto(Math.Min(m_Elapsed, m_Duration));
            if (m_Elapsed < m_Duration) return;
            Finish();
            Stop();
        }

        internal void Finish()
        {
            if (m_Complete) return;
            Goto(m_Duration);
            m_Complete = true;
            try
            {
                m_OnComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Moves one value from where it is when the tween first plays to the end value.</summary>
    public class Tweener : Tween
    {
        private readonly Action m_Start;
        private readonly Action<float> m_Set;
        private bool m_Started;

        private Tweener(Object target, float duration, Action start, Action<float> set)
        {
            m_Target = target;
            m_Duration = duration;
            m_Start = start;
            m_Set = set;
        }

        internal static Tweener Play<T>(Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var start = default(T);
            return DOTween.Play(new Tweener(target, duration, () => start = getter(), f => setter(lerp(start, endValue, f))));
        }

        internal override void Goto(float time)
        {
            if (!m_Started)
            {
                m_Started = true;
                m_Start();
            }

            var t = m_Duration > 0f ? time / m_Duration : 1f;
            m_Set(m_Ease == Ease.InOutQuad ? (t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t) : t * (2f - t));
        }
    }

    /// <summary>Plays the tweens joined to it together (nothing is appended, so all start at its start); lasts as long as the longest.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Tweens = new List<Tween>();

        public Sequence Join(Tween tween)
        {
            DOTween.s_Playing.Remove(tween);
            tween.m_Nested = true;
            m_Tweens.Add(tween);
            m_Duration = Math.Max(m_Duration, tween.m_Duration);
            return this;
        }

        internal override void Goto(float time)
        {
            foreach (var tween in m_Tweens)
            {
                if (time < tween.m_Duration) tween.Goto(time);
                else tween.Finish();
            }
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (var tween in m_Tweens) tween.Stop();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Playing = new List<Tween>();

        static DOTween()
        {
            MainThread.Updated += () =>
            {
                foreach (var tween in s_Playing.ToArray())
                {
                    tween.Advance(Time.deltaTime);
                }
            };
            MainThread.Resetting += s_Playing.Clear;
        }

        public static Sequence Sequence() => Play(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Play(null, () => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped);

        internal static T Play<T>(T tween) where T : Tween
        {
            s_Playing.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.m_Ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.m_OnComplete = action;
            return tween;
        }
    }

    public static partial class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Play(target, () => target.alpha, v => target.alpha = v, endValue, duration, Mathf.LerpUnclamped);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Tweener.Play(target, () => target.anchoredPosition.x,
                v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, Mathf.LerpUnclamped);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
