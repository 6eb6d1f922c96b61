// Stand-in for DOTween (DG.Tweening): the members the game calls. Tweens start on the next update, take their
// start value then, really move their targets over the frames and call OnComplete; a destroyed target kills them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InQuart, OutQuart, InBack, OutBack, InOutBounce }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object id, target;
        internal float delay, duration, delayElapsed, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool playing = true, killed, started;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        internal static float Eased(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default: return t * (2 - t);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        internal void Evaluate(float time)
        {
            if (!started) { started = true; Startup(); }
            if (duration <= 0) { Apply(1); return; }
            int loop = (int)(time / duration);
            if (loops > 0 && loop >= loops) loop = loops - 1;
            float local = Math.Min(time - loop * duration, duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
            Apply(Eased(ease, local / duration));
        }

        internal void Update(float dt)
        {
            if (!playing || killed) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            elapsed += dt;
            if (loops > 0 && elapsed >= duration * loops - 1e-5f) Complete();
            else Evaluate(elapsed);
        }

        internal void Complete()
        {
            Evaluate(duration * Math.Max(loops, 1));
            killed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.active.Add(this);
        }
        internal override void Startup() => apply = setup();
        internal override void Apply(float t) => apply(t);
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        internal Sequence() { ease = Ease.Linear; DOTween.active.Add(this); }
        internal override void Startup() { }
        internal override void Apply(float t)
        {
            float time = t * duration;
            foreach (var (start, tween) in items)
                if (time >= start) tween.Evaluate(Math.Min(time - start, tween.duration));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        static List<Tween> Matching(object idOrTarget) =>
            active.Where(t => !t.killed && (Equals(t.id, idOrTarget) || ReferenceEquals(t.target, idOrTarget))).ToList();

        public static int Kill(object idOrTarget, bool complete = false)
        {
            var found = Matching(idOrTarget);
            foreach (var t in found)
                if (complete) t.Complete();
                else t.killed = true;
            return found.Count;
        }
        public static void Pause(object idOrTarget) { foreach (var t in Matching(idOrTarget)) t.playing = false; }
        public static void Play(object idOrTarget) { foreach (var t in Matching(idOrTarget)) t.playing = true; }

        internal static void KillAll() => active.Clear();

        internal static void Update(float dt)
        {
            foreach (var t in active.ToList()) t.Update(dt);
            active.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.active.Remove(t);
            // The tween is placed by its one-loop duration only, leaving out its delay and loops;
            // DOTween counts both in the sequence's length.
            s.items.Add((s.duration, t));
            s.duration += t.duration;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            for (int i = 0; i < s.items.Count; i++) s.items[i] = (s.items[i].start + interval, s.items[i].tween);
            s.duration += interval;
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Action<float>> setup) => new Tweener(target, duration, setup);

        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(end * Vector3.one, duration);
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { var from = t.localScale; return k => t.localScale = Vector3.LerpUnclamped(from, end, k); });
        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            To(t, duration, () => { var from = t.localScale.x; return k => t.localScale = new Vector3(from + (end - from) * k, t.localScale.y, t.localScale.z); });
        public static Tweener DORotate(this Transform t, Vector3 end, float duration) =>
            To(t, duration, () => { var from = t.eulerAngles.z; var delta = Mathf.LerpAngle(from, end.z, 1) - from; return k => t.eulerAngles = new Vector3(0, 0, from + delta * k); });
        /// <summary>
        /// The snapping flag is ignored here and in both DOLocalMove methods below; DOTween rounds
        /// the moved value to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, duration, () => { var from = t.position.y; return k => t.position = new Vector3(t.position.x, from + (end - from) * k, t.position.z); });
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, duration, () => { var from = t.localPosition.x; return k => t.localPosition = new Vector3(from + (end - from) * k, t.localPosition.y, t.localPosition.z); });
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            To(t, duration, () => { var from = t.localPosition.y; return k => t.localPosition = new Vector3(t.localPosition.x, from + (end - from) * k, t.localPosition.z); });

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            To(r, duration, () => { var from = r.color.a; return k => r.color = new Color(r.color.r, r.color.g, r.color.b, from + (end - from) * k); });
        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            To(g, duration, () => { var from = g.color.a; return k => g.color = new Color(g.color.r, g.color.g, g.color.b, from + (end - from) * k); });
    }
}
