// Stand-in for DOTween (DG.Tweening), the tween library: tweens, sequences and the shortcuts that
// the game's scripts call. Every tween moves its value over its duration, frame by frame, from the
// value its target has when it starts, ends exactly on its end value and then calls OnComplete
// once. Eases are not modelled: every tween runs at an even pace.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuart, OutBounce }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal bool paused;
        internal bool killed;
        internal bool started;
        internal bool completed;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;

        protected Tween()
        {
            DOTween.running.Add(this);
        }

        internal abstract void Begin();

        internal abstract void Apply(float progress);

        /// <summary>
        /// Moves to the time since the tween started; true once it is over.
        /// </summary>
        internal bool Goto(float time)
        {
            if (killed || completed || (!ReferenceEquals(target, null) && target == null))
            {
                return true;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            if (loops >= 0 && time >= duration * loops)
            {
                Apply(1);
                completed = true;
                onComplete?.Invoke();
                return true;
            }
            Apply(duration > 0 ? time % duration / duration : 1);
            return false;
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin()
        {
            begin();
        }

        internal override void Apply(float progress)
        {
            apply(progress);
        }
    }

    /// <summary>
    /// Runs each of its tweens from its position, and completes after the last.
    /// </summary>
    public class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> tweens = new List<(float, Tween)>();

        internal override void Begin()
        {
        }

        internal override void Apply(float progress)
        {
            foreach ((float at, Tween tween) in tweens.ToArray())
            {
                if (progress * duration >= at)
                {
                    tween.Goto(progress * duration - at);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * p)));
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.paused)
                {
                    tween.elapsed += deltaTime;
                }
                if (tween.Goto(tween.elapsed))
                {
                    running.Remove(tween);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        // -1 repeats for ever, and the tween never completes.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.paused = true;
            return t;
        }

        // A killed tween stops where it is, without OnComplete.
        public static void Kill(this Tween t)
        {
            // Real DOTween's Kill takes an optional complete flag that can first jump to the end
            // and fire OnComplete; this stub has no such argument.
            t.killed = true;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            s.tweens.Add((atPosition, t));
            s.duration = Math.Max(s.duration, atPosition + t.duration * Math.Max(t.loops, 1));
            return s;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Insert(s.duration, t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default(Vector3);
            Vector3 to = default(Vector3);
            return new Tweener(target, duration, () => { from = get(); to = end(from); }, p => set(from + (to - from) * p));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // Snapping is ignored here, whereas real DOTween rounds the moved values to whole
            // numbers when it is true.
            return To(target, duration, () => target.position, v => target.position = v, from => endValue);
        }

        // Only x moves, so a DOMoveY may run beside it.
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.position.x, p => target.position = new Vector3(from + (endValue - from) * p, target.position.y, target.position.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.position.y, p => target.position = new Vector3(target.position.x, from + (endValue - from) * p, target.position.z));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, from => endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, from => from + endValue);
        }

        // Shakes round where the target began, and returns it there.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            // Vibrato, randomness and snapping are ignored here: the stub just offsets x and y by
            // a random amount that shrinks evenly to nothing, while real DOTween uses vibrato and
            // randomness to shape the shake.
            return Shake(target, duration, strength, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return Shake(target, duration, strength, () => target.localEulerAngles, v => target.localEulerAngles = v);
        }

        static Tweener Shake(Transform target, float duration, float strength, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 from = default(Vector3);
            return new Tweener(target, duration, () => from = get(), p =>
            {
                float amount = p < 1 ? strength * (1 - p) : 0;
                set(from + new Vector3(UnityEngine.Random.Range(-100, 101) * amount / 100, UnityEngine.Random.Range(-100, 101) * amount / 100, 0));
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, endValue, duration);
        }

        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, p =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * p);
            });
        }

        // Types the new text in, letter by letter.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, duration, () => { }, p => target.text = endValue.Substring(0, (int)Math.Ceiling(endValue.Length * p)));
        }
    }
}
