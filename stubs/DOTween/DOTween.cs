// Stand-in for DOTween (DG.Tweening) and its UI module: tweens move a value from its start to its end
// over their duration on the engine's clock, then call OnComplete; a sequence plays its tweens in order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal TweenCallback onComplete;
        internal bool killed;

        // Moves to the given share (0..1) of the way.
        internal abstract void Apply(float share);

        // Advances by delta; answers the time left over once it has ended.
        internal float Advance(float delta)
        {
            elapsed += delta;
            Apply(duration <= 0 ? 1f : Math.Min(1f, elapsed / duration));
            if (elapsed < duration) return -1f;
            killed = true;
            onComplete?.Invoke();
            return elapsed - duration;
        }
    }

    public sealed class Tweener : Tween
    {
        internal Action<float> apply;
        internal override void Apply(float share) => apply(share);
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> parts = new List<Tween>();

        internal override void Apply(float share)
        {
            float at = share * duration;
            foreach (var p in parts)
            {
                p.Apply(p.duration <= 0 ? 1f : Math.Max(0f, Math.Min(1f, at / p.duration)));
                at -= p.duration;
                if (at <= 0) break;
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // The start value is read when the tween is made; DOTween reads it when the tween
            // first starts, normally on its next update.
            float start = getter();
            return Add(new Tweener { duration = duration, apply = s => setter(start + (endValue - start) * s) }, null);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = getter();
            return Add(new Tweener { duration = duration, apply = s => setter((int)Math.Round(start + (endValue - start) * (double)s)) }, null);
        }

        internal static T Add<T>(T tween, Object target) where T : Tween
        {
            tween.target = target;
            running.Add(tween);
            return tween;
        }

        internal static void Tick(float delta)
        {
            foreach (var t in running.ToList())
            {
                if (t.killed) continue;
                if (!(t.target is null) && t.target == null) { t.killed = true; continue; }
                t.Advance(delta);
            }
            running.RemoveAll(t => t.killed);
        }

        internal static void Clear() => running.Clear();
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween here moves linearly; DOTween applies the ease given,
        /// and its default is OutQuad rather than linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    // Kill and Complete accept a null tween, as DOTween's do.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) Complete(t);
            t.killed = true;
        }

        public static void Complete(this Tween t)
        {
            if (t == null || t.killed) return;
            t.Advance(Math.Max(0f, t.duration - t.elapsed));
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform t, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            var from = get();
            var to = end(from);
            return DOTween.Add(new Tweener { duration = duration, apply = s => set(Lerp(from, to, s)) }, t);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float s) => new Vector3(a.x + (b.x - a.x) * s, a.y + (b.y - a.y) * s, a.z + (b.z - a.z) * s);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => Move(t, () => t.position, v => t.position = v, p => endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => Move(t, () => t.position, v => t.position = v, p => new Vector3(endValue, p.y, p.z), duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => Move(t, () => t.position, v => t.position = v, p => new Vector3(p.x, endValue, p.z), duration);
        /// <summary>
        /// snapping is ignored here; in DOTween it rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Move(t, () => t.localPosition, v => t.localPosition = v, p => new Vector3(endValue, p.y, p.z), duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => Move(t, () => t.localScale, v => t.localScale = v, p => new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Move(t, () => t.localScale, v => t.localScale = v, p => new Vector3(endValue, p.y, p.z), duration);

        // A jump: the position moves to the end while rising and falling jumpPower, numJumps times.
        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var from = t.position;
            var jump = new Tweener
            {
                duration = duration,
                apply = s =>
                {
                    var p = Lerp(from, endValue, s);
                    p.y += jumpPower * (float)Math.Abs(Math.Sin(s * Math.PI * Math.Max(1, numJumps)));
                    t.position = p;
                }
            };
            var seq = new Sequence { duration = duration };
            seq.parts.Add(jump);
            return DOTween.Add(seq, t);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.Add(new Tweener { duration = duration, apply = s => target.fillAmount = from + (endValue - from) * s }, target);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            var from = target.color;
            return DOTween.Add(new Tweener
            {
                duration = duration,
                apply = s => target.color = new Color(from.r + (endValue.r - from.r) * s, from.g + (endValue.g - from.g) * s,
                    from.b + (endValue.b - from.b) * s, from.a + (endValue.a - from.a) * s)
            }, target);
        }
    }
}
