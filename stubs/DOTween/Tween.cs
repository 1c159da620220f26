// Stand-in for DOTween (DG.Tweening): a small working tween engine. Tweens advance each frame
// from a hidden component on a GameObject that the first tween creates, with delay, loops, eases
// or a custom curve, and their callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public enum ShakeRandomnessMode { Full, Harmonic }

    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    /// <summary>
    /// This enum has no Flash, InFlash, OutFlash or InOutFlash members, which DOTween's Ease has.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        INTERNAL_Zero, INTERNAL_Custom
    }

    public abstract class Tween
    {
        public TweenCallback onUpdate, onComplete, onKill;
        internal float delay, duration, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool autoKill = true, isSpeedBased, isIndependentUpdate, isRelative, isFrom, playing = true, started;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve customEase;
        internal object id, target;

        public bool active { get; internal set; } = true;

        protected Tween() { DOTween.Add(this); }

        /// <summary>Reads the start value once the delay has passed; a relative end is added to it, a from
        /// tween swaps the two, and speed-based tweens turn speed into duration here.</summary>
        internal abstract void Startup();

        /// <summary>Writes the value at eased position t, loop k of the tween.</summary>
        internal abstract void Apply(float t, int loop);

        internal void Update(float dt)
        {
            if (!active || !playing) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            while (elapsed >= duration && (loops < 0 || completedLoops < loops))
            {
                if (loops >= 0 && completedLoops + 1 >= loops) { DoComplete(); return; }
                completedLoops++;
                elapsed = duration > 0 ? elapsed - duration : 0f;
                if (duration <= 0) break;
            }
            Apply(Position(duration > 0 ? elapsed / duration : 1f, completedLoops), completedLoops);
            onUpdate?.Invoke();
        }

        float Position(float t, int loop)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            return ease == Ease.INTERNAL_Custom && customEase != null ? customEase.Evaluate(t) : Easing.Evaluate(ease, t);
        }

        internal void DoComplete()
        {
            completedLoops = Math.Max(loops, 1) - 1;
            Apply(Position(1f, completedLoops), completedLoops);
            onUpdate?.Invoke();
            playing = false;
            onComplete?.Invoke();
            if (autoKill) DoKill();
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            onKill?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    static class Easing
    {
        const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1f, c4 = 2f * (float)Math.PI / 3f, c5 = 2f * (float)Math.PI / 4.5f;

        static float Pow(float a, float b) => (float)Math.Pow(a, b);
        static float Sin(float a) => (float)Math.Sin(a);
        static float Sqrt(float a) => (float)Math.Sqrt(a);

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }

        static float InOut(float t, Func<float, float> easeIn) => t < 0.5f ? easeIn(2 * t) / 2 : 1 - easeIn(2 - 2 * t) / 2;

        internal static float Evaluate(Ease ease, float t)
        {
            const float PI = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
                case Ease.OutSine: return Sin(t * PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return InOut(t, x => x * x);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return InOut(t, x => x * x * x);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return InOut(t, x => Pow(x, 4));
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.InOutQuint: return InOut(t, x => Pow(x, 5));
                case Ease.InExpo: return t == 0 ? 0 : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : InOut(t, x => Pow(2, 10 * x - 10));
                case Ease.InCirc: return 1 - Sqrt(1 - t * t);
                case Ease.OutCirc: return Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return InOut(t, x => 1 - Sqrt(1 - x * x));
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Pow(2, 10 * t - 10) * Sin((t * 10 - 10.75f) * c4);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Pow(2, -10 * t) * Sin((t * 10 - 0.75f) * c4) + 1;
                case Ease.InOutElastic:
                    return t == 0 || t == 1 ? t : t < 0.5f ? -(Pow(2, 20 * t - 10) * Sin((20 * t - 11.125f) * c5)) / 2
                        : Pow(2, -20 * t + 10) * Sin((20 * t - 11.125f) * c5) / 2 + 1;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * Pow(t - 1, 3) + c1 * Pow(t - 1, 2);
                case Ease.InOutBack: return InOut(t, x => (c2 + 1) * x * x * x - c2 * x * x);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return InOut(t, x => 1 - OutBounce(1 - x));
                case Ease.INTERNAL_Zero: return t >= 1 ? 1 : 0;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static void Add(Tween t)
        {
            if (!runner)
            {
                tweens.Clear();
                // Unlike DOTween, which keeps its [DOTween] object across scene loads, this runner
                // is not marked to survive them. Once it is gone, the next tween clears the list,
                // so tweens made before it stop advancing.
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        internal static int Kill(object target, bool complete)
        {
            // Only tweens whose target equals the argument are killed, whereas DOTween's Kill also
            // matches tweens whose id equals it.
            var killed = tweens.Where(t => t.active && Equals(t.target, target)).ToArray();
            foreach (var t in killed) t.Kill(complete);
            return killed.Length;
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray()) t.Update(dt);
            tweens.RemoveAll(t => !t.active);
        }

        public static Core.TweenerCore<Vector2, Vector2, Plugins.Options.VectorOptions> To(Core.DOGetter<Vector2> getter, Core.DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            var t = new Core.TweenerCore<Vector2, Vector2, Plugins.Options.VectorOptions>(getter, setter, endValue, duration, null);
            t.evaluate = (s, e, f) =>
            {
                Vector2 v = Vector2.LerpUnclamped(s, e, f), cur = getter();
                if (t.plugOptions.axisConstraint == AxisConstraint.X) v.y = cur.y;
                if (t.plugOptions.axisConstraint == AxisConstraint.Y) v.x = cur.x;
                return t.plugOptions.snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
            };
            t.distance = (s, e) => (e - s).magnitude;
            return t;
        }

        /// <summary>Tweens a value from startValue to endValue, handing each step to the setter.</summary>
        public static Tweener To(Core.DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float current = startValue;
            var t = new Core.TweenerCore<float, float, Plugins.Options.FloatOptions>(() => current, x => { current = x; setter(x); }, endValue, duration, (s, e, f) => s + (e - s) * f);
            t.distance = (s, e) => Math.Abs(e - s);
            return t;
        }
    }

    /// <summary>The hidden component that advances every tween each frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Step(Time.deltaTime);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue, endValue;
        public TPlugOptions plugOptions;
        internal Func<T2, T2, float, T1> evaluate;
        internal Func<T2, T2, float> distance;
        internal Action startup;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T2, T2, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
        }

        internal override void Startup()
        {
            if (startup != null) startup();
            else if (getter() is T2 start) startValue = start;
            if (isRelative) endValue = (T2)((dynamic)startValue + endValue);
            // The from value takes effect only here, once the delay is over, so a delayed from
            // tween leaves the target unchanged until then. DOTween writes the from value as soon
            // as From is called.
            if (isFrom) (startValue, endValue) = (endValue, startValue);
            if (isSpeedBased && distance != null) duration = duration > 0 ? distance(startValue, endValue) / duration : 0f;
        }

        /// <summary>Incremental loops carry on past the end value, one whole change per finished loop.</summary>
        internal override void Apply(float t, int loop) => setter(evaluate(startValue, endValue, loopType == LoopType.Incremental ? loop + t : t));
    }

    /// <summary>Base of DOTween's editor-made animation components.</summary>
    public abstract class ABSAnimationComponent : MonoBehaviour { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;
    }

    public struct FloatOptions
    {
        public bool snapping;
    }

    public struct NoOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>Holds this namespace, which UEUtility.cs imports; no path tween is called.</summary>
    public class Path { }
}
