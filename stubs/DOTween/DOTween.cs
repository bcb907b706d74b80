// Stand-in for DOTween (DG.Tweening): tweens that move a value of their target from where it is to an
// end value over game time with an ease and then call OnComplete; Sequences of tweens, intervals and
// callbacks; the shortcut extensions the game calls (DOFade, DOLocalMove, DOScale, DOPunch..., DOValue,
// DOComplete). Tweens start on their own; a hidden runner object "[DOTween]" advances them by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Ease has many more curves; this stub keeps only these five.
    /// </summary>
    public enum Ease { Linear, OutQuad, InCubic, OutCubic, InExpo }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed, createdAt;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool done, nested;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            createdAt = Time.time;
            TweenRunner.Instance.tweens.Add(this);
        }

        internal bool TargetDestroyed { get { var o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

        // Sets the state at local time t; callbacks says whether callbacks inside it (a Sequence's) run.
        internal abstract void Apply(float t, bool callbacks);

        internal void Goto(float t, bool callbacks)
        {
            if (done) return;
            elapsed = Math.Min(t, duration);
            if (t < duration) { Apply(elapsed, callbacks); return; }
            done = true;
            Apply(duration, callbacks);
            if (callbacks && onComplete != null) onComplete();
        }

        /// <summary>Jumps to the end and calls OnComplete; withCallbacks also runs a Sequence's inner callbacks.</summary>
        public void Complete(bool withCallbacks = false)
        {
            if (done) return;
            done = true;
            Apply(duration, withCallbacks);
            if (onComplete != null) onComplete();
        }

        public void Kill(bool complete = false)
        {
            if (complete) Complete(true);
            done = true;
        }
    }

    public class Tweener : Tween
    {
        readonly Action start;
        readonly Action<float> set;
        bool started;

        internal Tweener(object target, float duration, Action start, Action<float> set) : base(target, duration)
        {
            this.start = start;
            this.set = set;
        }

        internal override void Apply(float t, bool callbacks)
        {
            if (TargetDestroyed) return;
            if (!started) { started = true; start(); }
            set(duration <= 0f ? 1f : Eased(ease, t / duration));
        }

        static float Eased(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1f - (1f - x) * (1f - x) * (1f - x);
                case Ease.InExpo: return x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                default: return 1f - (1f - x) * (1f - x);
            }
        }
    }

    public class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float lastAt;

        internal Sequence() : base(null, 0f) { }

        Sequence Insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.nested = true;
                duration = Math.Max(duration, at + tween.duration);
            }
            items.Add(new Item { at = at, tween = tween, callback = callback });
            return this;
        }

        /// <summary>
        /// DOTween's Sequence also offers public Insert, Prepend and their callback forms; this
        /// stub exposes only Append, Join, AppendInterval and AppendCallback.
        /// </summary>
        public Sequence Append(Tween t) { lastAt = duration; return Insert(lastAt, t, null); }
        public Sequence Join(Tween t) { return Insert(lastAt, t, null); }
        public Sequence AppendInterval(float interval) { duration += Math.Max(0f, interval); return this; }
        public Sequence AppendCallback(TweenCallback callback) { return Insert(duration, null, callback); }

        internal override void Apply(float t, bool callbacks)
        {
            foreach (var i in items)
            {
                if (t < i.at) continue;
                if (i.tween != null) i.tween.Goto(t - i.at, callbacks);
                else if (!i.fired) { i.fired = true; if (callbacks) i.callback(); }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        // Tweens play from their creation and are never paused, so Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class DOTween
    {
        /// <summary>
        /// DOTween.Init also takes settings and returns an object for further setup. Here it only
        /// creates the runner and returns nothing.
        /// </summary>
        public static void Init() { _ = TweenRunner.Instance; }
        public static Sequence Sequence() { return new Sequence(); }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get(), k => set(from + (end - from) * k));
        }

        static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = get(), k => set(from + (end - from) * k));
        }

        // Swings around the start value: vibrato half-swings shrinking to nothing, the backward ones scaled by elasticity.
        static Tweener Punch(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 punch, int vibrato, float elasticity)
        {
            Vector3 from = Vector3.zero;
            int swings = Math.Max(1, vibrato);
            return new Tweener(target, duration, () => from = get(), k =>
            {
                float s = (float)Math.Sin(Math.PI * swings * k);
                if (s < 0f) s *= Math.Max(0f, Math.Min(1f, elasticity));
                set(from + punch * (s * (1f - k)));
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        }

        // Image and TextMeshProUGUI are Graphics.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v, endValue);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return To(target, duration, () => target.value, v => target.value = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return Punch(target, duration, () => target.localScale, v => target.localScale = v, punch, vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return Punch(target, duration, () => target.localPosition, v => target.localPosition = v, punch, vibrato, elasticity);
        }

        /// <summary>Jumps the running tweens of this target to their end, calling their OnComplete; returns how many.</summary>
        public static int DOComplete(this Component target)
        {
            int n = 0;
            foreach (var t in TweenRunner.Instance.tweens.ToArray())
            {
                if (t.done || t.nested || !ReferenceEquals(t.target, target)) continue;
                t.Complete();
                n++;
            }
            return n;
        }
    }

    /// <summary>The hidden per-frame worker: advances every free-running tween by the frame's game time.</summary>
    sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static TweenRunner Instance
        {
            get
            {
                // DOTween keeps its [DOTween] object across scene loads with DontDestroyOnLoad.
                // This runner is a plain object, so it goes with the scene and is made again on
                // next use.
                if (instance == null) instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                return instance;
            }
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.done || t.nested || t.createdAt == Time.time) continue;
                try
                {
                    if (t.TargetDestroyed) t.Kill();
                    else t.Goto(t.elapsed + Time.deltaTime, true);
                }
                catch (Exception x) { Debug.LogException(x); }
            }
            tweens.RemoveAll(t => t.done || t.nested);
        }
    }
}
