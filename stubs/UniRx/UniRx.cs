// Stand-in for UniRx (namespace UniRx): Unit, Subject, ReactiveProperty, the operators the game uses
// (Subscribe, Where, First, ThrottleFirst), Observable.Timer/Interval on game time and AddTo.
// Observables are System.IObservable<T>. Timers and AddTo are served by a hidden runner object "[UniRx]".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) { return true; }
        public override string ToString() { return "()"; }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = Create(() => { });
        public static IDisposable Create(Action onDispose) { return new ActionDisposable(onDispose); }

        sealed class ActionDisposable : IDisposable
        {
            Action onDispose;
            public ActionDisposable(Action a) { onDispose = a; }
            public void Dispose() { var a = onDispose; onDispose = null; if (a != null) a(); }
        }
    }

    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> s) { subscribe = s; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext; readonly Action<Exception> onError; readonly Action onCompleted;
        public AnonymousObserver(Action<T> n, Action<Exception> e, Action c) { onNext = n; onError = e; onCompleted = c; }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { if (onError != null) onError(error); else throw error; }
        public void OnCompleted() { if (onCompleted != null) onCompleted(); }
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            var all = observers.ToArray(); observers.Clear();
            foreach (var o in all) o.OnError(error);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            var all = observers.ToArray(); observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            // After OnError a later subscriber still gets OnCompleted and not the error, whereas
            // UniRx's Subject keeps the error and sends it to late subscribers.
            if (stopped) { observer.OnCompleted(); return Disposable.Empty; }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }

    /// <summary>Holds a value; setting a different value pushes it, and a new subscriber gets the current value first.</summary>
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField] T value;
        [NonSerialized] Subject<T> changed;

        public ReactiveProperty(T initialValue) { value = initialValue; }

        Subject<T> Changed { get { return changed ?? (changed = new Subject<T>()); } }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                Changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return Changed.Subscribe(observer);
        }

        public override string ToString() { return value == null ? "null" : value.ToString(); }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public static class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, null, null));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(
                x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted)));
        }

        /// <summary>Passes the first value, then completes and lets go of the source.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Create<T>(o =>
            {
                bool done = false;
                IDisposable upstream = null;
                upstream = source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (done) return;
                    done = true;
                    if (upstream != null) upstream.Dispose();
                    o.OnNext(x);
                    o.OnCompleted();
                }, o.OnError, () => { if (!done) o.OnError(new InvalidOperationException("sequence is empty")); }));
                if (done) upstream.Dispose();
                return upstream;
            });
        }

        /// <summary>Passes a value, then drops the values that come within dueTime of game time after it.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(o =>
            {
                float reopenAt = float.NegativeInfinity;
                return source.Subscribe(new AnonymousObserver<T>(x =>
                {
                    if (!RxRunner.Reached(reopenAt)) return;
                    reopenAt = Time.time + (float)dueTime.TotalSeconds;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted));
            });
        }

        /// <summary>Pushes 0 once dueTime of game time has passed (at the earliest on the next frame), then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Create<long>(o => RxRunner.Instance.AddTimer(o, (float)dueTime.TotalSeconds, -1f));
        }

        /// <summary>Pushes 0 after dueTime, then 1, 2, ... every period (at most once a frame).</summary>
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
        {
            return Create<long>(o => RxRunner.Instance.AddTimer(o, (float)dueTime.TotalSeconds, (float)period.TotalSeconds));
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Timer(period, period);
        }

        /// <summary>Disposes the subscription when the object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            // Disposal comes in the runner's next Update after the object is gone, not inside the
            // object's OnDestroy as in UniRx.
            RxRunner.Instance.Bind(gameObject, disposable);
            return disposable;
        }
    }

    /// <summary>The hidden per-frame worker: fires due timers and disposes what was tied to destroyed objects.</summary>
    sealed class RxRunner : MonoBehaviour
    {
        static RxRunner instance;

        sealed class TimerEntry
        {
            public IObserver<long> observer;
            public float start, due, period;
            public long count;
            public bool disposed;
        }

        readonly List<TimerEntry> timers = new List<TimerEntry>();
        readonly List<KeyValuePair<GameObject, IDisposable>> bindings = new List<KeyValuePair<GameObject, IDisposable>>();

        public static RxRunner Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("[UniRx]").AddComponent<RxRunner>();
                return instance;
            }
        }

        // Game time reached t; a small slack absorbs float rounding of the summed frame times.
        public static bool Reached(float t) { return Time.time >= t - 1e-4f; }

        public IDisposable AddTimer(IObserver<long> observer, float dueTime, float period)
        {
            var e = new TimerEntry { observer = observer, start = Time.time, due = Time.time + Math.Max(0f, dueTime), period = period };
            timers.Add(e);
            return Disposable.Create(() => e.disposed = true);
        }

        public void Bind(GameObject go, IDisposable d)
        {
            bindings.Add(new KeyValuePair<GameObject, IDisposable>(go, d));
        }

        void Update()
        {
            foreach (var b in bindings.ToArray())
            {
                if (b.Key != null) continue;
                bindings.Remove(b);
                b.Value.Dispose();
            }
            foreach (var e in timers.ToArray())
            {
                if (e.disposed || Time.time <= e.start || !Reached(e.due)) continue;
                bool once = e.period < 0f;
                if (once) e.disposed = true; else e.due = Time.time + e.period;
                try
                {
                    e.observer.OnNext(e.count++);
                    if (once) e.observer.OnCompleted();
                }
                catch (Exception x) { Debug.LogException(x); }
            }
            timers.RemoveAll(e => e.disposed);
        }
    }
}
