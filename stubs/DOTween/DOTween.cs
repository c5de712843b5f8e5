// Stand-in for DOTween (DG.Tweening): each tween moves its value with the frame clock, lands exactly on its end
// value and then calls OnComplete once; sequences play their tweens one after another after their delay; Kill on a
// null or finished tween does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack, InBack, OutBounce }

    public abstract class Tween
    {
        internal float duration, elapsed, delay;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool killed, completed, independent, inSequence;
        internal TweenCallback onComplete, onUpdate, onKill;
        internal UnityEngine.Object target;

        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && !completed;

        protected Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>Moves the tween to local time t (after its delay); true when it has reached its end.</summary>
        internal virtual bool Goto(float t)
        {
            if (killed) return true;
            if (!ReferenceEquals(target, null) && target == null) { Kill(false); return true; }
            float p = duration <= 0 ? 1 : Mathf.Clamp01(t / duration);
            Apply(Eased(p));
            Call(onUpdate);
            if (p >= 1 && !completed)
            {
                completed = true;
                Call(onComplete);
                if (!inSequence) Kill(false);
                return true;
            }
            return completed;
        }

        internal abstract void Apply(float p);

        internal bool Tick()
        {
            elapsed += independent ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return false;
            return Goto(elapsed - delay);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !completed) Goto(duration + 1e-3f);
            killed = true;
            Call(onKill);
        }

        float Eased(float p)
        {
            if (curve != null) return curve.Evaluate(p);
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - (float)Math.Pow(-2 * p + 2, 2) / 2;
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - p, 3);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
                case Ease.InSine: return 1 - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * p) - 1) / 2;
                // OutQuad, Unset and the eases not listed above (OutBack, InBack and OutBounce)
                // all take this quadratic ease-out here. So p = 0.5 gives 0.75, and nothing
                // overshoots or bounces as the real back and bounce eases do.
                default: return 1 - (1 - p) * (1 - p);
            }
        }

        static void Call(TweenCallback cb)
        {
            try { cb?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween
    {
        readonly Action<float> apply;
        internal Tweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
        }

        internal override void Apply(float p) => apply(p);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() { }

        internal void Add(Tween t, float at)
        {
            t.inSequence = true;
            items.Add((at, t));
            duration = Math.Max(duration, at + t.delay + t.duration);
        }

        internal float End => items.Count == 0 ? 0 : items.Max(i => i.at + i.tween.delay + i.tween.duration);
        internal float LastStart => items.Count == 0 ? 0 : items[items.Count - 1].at;

        internal override bool Goto(float t)
        {
            if (killed) return true;
            foreach (var (at, tween) in items.ToList())
                if (t >= at + tween.delay && !tween.completed && !tween.killed) tween.Goto(t - at - tween.delay);
            return base.Goto(t);
        }

        internal override void Apply(float p) { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked) { hooked = true; Engine.OnUpdate(Update); }
            tweens.Add(t);
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.inSequence) { tweens.Remove(t); continue; }
                if (t.Tick()) tweens.Remove(t);
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(duration, p => setter(startValue + (endValue - startValue) * p));

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float? from = null;
            return new Tweener(duration, p => { from ??= getter(); setter(from.Value + (endValue - from.Value) * p); });
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToList();
            foreach (var t in all) t.Kill(complete);
            return all.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        /// <summary>
        /// The flag is ignored here: a finished tween outside a sequence is always killed, whereas
        /// real DOTween keeps it alive, for restarting or rewinding, when autoKillOnCompletion is
        /// false.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => t;
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target as UnityEngine.Object; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t, s.End); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(t, s.LastStart); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(t, atPosition); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Add(DOTween.To(_ => { }, 0, 0, interval), s.End); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(DOTween.To(_ => { }, 0, 0, 0).OnComplete(callback), s.End); return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
        public static void Complete(this Tween t) => t?.Kill(true);
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3? from = null;
            return new Tweener(duration, p => { from ??= get(); set(Vector3.LerpUnclamped(from.Value, end, p)); }) { target = target };
        }

        /// <summary>
        /// snapping is ignored here and in DOLocalMove; real DOTween rounds each moved component to
        /// a whole number when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => DOScale(target, Vector3.one * endValue, duration);
        /// <summary>
        /// Euler angles are interpolated component by component here, so a turn from 350 to 10
        /// degrees sweeps back through 180 rather than 20 degrees forward, as real DOTween's
        /// default shortest-route rotate mode does.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
    }

    public static class DOTweenModuleUI
    {
        static Tweener Alpha(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float? from = null;
            return new Tweener(duration, p => { from ??= get(); set(from.Value + (end - from.Value) * p); }) { target = target };
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Alpha(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Alpha(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }

    /// <summary>The inspector-made tween component; here it only remembers whether it plays.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public bool isPlaying { get; private set; } = true;
        public void DOPlay() => isPlaying = true;
        public void DOPause() => isPlaying = false;
    }
}
