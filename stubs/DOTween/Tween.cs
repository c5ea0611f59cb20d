// Replacement for DOTween, written here from the game's calls: tweens that advance on the engine stand-in's frame loop.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, OutBack, InOutBounce }

    public enum LoopType { Restart, Yoyo }

    /// <summary>Waits its delay, reads its start value, eases to the end value each loop, sets the exact end and
    /// calls OnComplete once. One whose target is destroyed is dropped without completing, as in DOTween.</summary>
    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal float delay;
        internal TweenCallback onComplete;
        internal bool done;
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target; this.duration = duration; this.begin = begin;
            PlayerLoop.AddFrameWork(Step);
        }

        /// <summary>Keeps waiting until the tween has completed (or was dropped with its target).</summary>
        public CustomYieldInstruction WaitForCompletion() => new Waiter(this);

        bool Step()
        {
            if (target is not null && !target) { done = true; return false; }
            elapsed += Time.deltaTime;
            if (elapsed < delay) return true;
            if (apply == null) apply = begin();
            float pos = elapsed - delay;
            // Frame times adding up to the duration, give or take rounding, finish it.
            if (pos >= duration * loops - 1e-4f)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                done = true;
                onComplete?.Invoke();
                return false;
            }
            int i = (int)(pos / duration);
            float f = pos / duration - i;
            if (loopType == LoopType.Yoyo && i % 2 == 1) f = 1f - f;
            apply(Evaluate(ease, f));
            return true;
        }

        internal static float Lerp(float a, float b, float t) => a * (1f - t) + b * t;

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBack: { float u = t - 1f; return 1f + 2.70158f * u * u * u + 1.70158f * u * u; }
                case Ease.InOutBounce: return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
                default: return t * (2f - t);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        class Waiter : CustomYieldInstruction
        {
            readonly Tween tween;
            public Waiter(Tween t) { tween = t; }
            public override bool keepWaiting => !tween.done;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>No time scale here: every tween runs on the frame clock.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = Math.Max(loops, 1); t.loopType = loopType; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) => new Tweener(null, duration, () =>
        {
            float a = getter();
            return t => setter(Tween.Lerp(a, endValue, t));
        });
    }
}
