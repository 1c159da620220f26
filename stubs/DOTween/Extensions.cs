// Stand-in for DOTween's extension methods: tween settings, control, and the shortcuts that the
// library calls, each a real tween of the property it names.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>loops -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.ease = Ease.INTERNAL_Custom; t.customEase = animCurve; return t; }

        /// <summary>The duration is read as units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.isSpeedBased = true; return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { t.id = objectId; return t; }

        /// <summary>Independent update ignores time scale; the stand-in has none, so both run alike.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }

        /// <summary>The end value is read as an offset from the start.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.isRelative = isRelative; return t; }

        /// <summary>Runs from the end value (an offset from the current one when relative) back to the current value.</summary>
        public static Tweener From(this Tweener t, bool isRelative = false) { t.isFrom = true; t.isRelative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            t.plugOptions.axisConstraint = axisConstraint;
            t.plugOptions.snapping = snapping;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = t.active; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.active) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Kills every running tween whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static TweenerCore<T, T, NoOptions> Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, object target) =>
            (TweenerCore<T, T, NoOptions>)new TweenerCore<T, T, NoOptions>(getter, setter, endValue, duration, lerp).SetTarget(target);

        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = Make(() => target.localPosition, x => target.localPosition = x, endValue, duration, (s, e, f) => Snap(Vector3.LerpUnclamped(s, e, f), snapping), target);
            t.distance = (s, e) => (e - s).magnitude;
            return t;
        }

        /// <summary>Fast takes the shortest way to the end rotation, FastBeyond360 runs through the
        /// Euler angles, and the AxisAdd modes turn by endValue from the start.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = Quaternion.identity;
            var t = new TweenerCore<Quaternion, Vector3, NoOptions>(() => target.localRotation, x => target.localRotation = x, endValue, duration, (s, e, f) =>
            {
                switch (mode)
                {
                    case RotateMode.Fast: return Quaternion.Slerp(Quaternion.Euler(s), Quaternion.Euler(e), f);
                    case RotateMode.FastBeyond360: return Quaternion.Euler(Vector3.LerpUnclamped(s, e, f));
                    case RotateMode.LocalAxisAdd: return from * Quaternion.Euler(e * f);
                    default: return Quaternion.Euler(e * f) * from;
                }
            });
            t.startup = () => { from = target.localRotation; t.startValue = from.eulerAngles; };
            t.SetTarget(target);
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make(() => target.localScale, x => target.localScale = x, endValue, duration, Vector3.LerpUnclamped, target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Make(() => target.color, x => target.color = x, endValue, duration, Color.LerpUnclamped, target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Make(() => target.color.a, x => { var c = target.color; c.a = x; target.color = c; }, endValue, duration, (s, e, f) => s + (e - s) * f, target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Make(() => target.alpha, x => target.alpha = x, endValue, duration, (s, e, f) => s + (e - s) * f, target);

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false) =>
            Make(() => target.value, x => target.value = x, endValue, duration, (s, e, f) => snapping ? Mathf.Round(s + (e - s) * f) : s + (e - s) * f, target);

        /// <summary>Writes endValue a character at a time over the old text; with a scramble mode the
        /// characters still to come show as random ones from that mode's set.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string set = scrambleMode switch
            {
                ScrambleMode.Uppercase => "ABCDEFGHIJKLMNOPQRSTUVWXYZ",
                ScrambleMode.Lowercase => "abcdefghijklmnopqrstuvwxyz",
                ScrambleMode.Numerals => "0123456789",
                ScrambleMode.Custom => scrambleChars,
                _ => "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789",
            };
            // richTextEnabled is ignored here, so rich-text tags are written out a character at a
            // time like any other text. DOTween, with it set to true, treats each tag as a whole.
            return Make(() => target.text, x => target.text = x, endValue ?? "", duration, (s, e, f) =>
            {
                int n = Math.Min(e.Length, (int)Math.Round(e.Length * Mathf.Clamp01(f)));
                if (scrambleMode == ScrambleMode.None || string.IsNullOrEmpty(set))
                    return e.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                var chars = new char[e.Length - n];
                for (int i = 0; i < chars.Length; i++) chars[i] = set[random.Next(set.Length)];
                return e.Substring(0, n) + new string(chars);
            }, target);
        }

        /// <summary>Moves off the start value in random directions, vibrato times a second, and back
        /// to the start at the end; fadeOut shrinks the moves as time runs.</summary>
        static Tweener Shake<T>(DOGetter<T> getter, DOSetter<T> setter, float duration, Vector3 strength, int vibrato, bool fadeOut, Func<T, Vector3, T> offset, object target)
        {
            int shakes = Math.Max(1, (int)(vibrato * duration));
            var dirs = new Vector3[shakes];
            for (int i = 0; i < shakes; i++)
                dirs[i] = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
            return Make(getter, setter, default(T), duration, (s, e, f) =>
            {
                if (f >= 1f) return s;
                float power = fadeOut ? 1f - f : 1f;
                return offset(s, Vector3.Scale(dirs[Math.Min(shakes - 1, (int)(f * shakes))], strength) * power);
            }, target);
        }

        /// <summary>
        /// randomness and randomnessMode are ignored by this stub, here and in the two shakes
        /// below, and each direction is a random point in a unit cube. DOTween uses randomness to
        /// limit how much the shake directions vary.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(() => target.anchoredPosition, x => target.anchoredPosition = x, duration, strength, vibrato, fadeOut, (s, o) => (Vector2)Snap(s + (Vector2)o, snapping), target);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(() => target.localRotation, x => target.localRotation = x, duration, strength, vibrato, fadeOut, (s, o) => s * Quaternion.Euler(o), target);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            Shake(() => target.localScale, x => target.localScale = x, duration, strength, vibrato, fadeOut, (s, o) => s + o, target);
    }
}
