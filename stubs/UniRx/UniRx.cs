// Stand-in for UniRx: the frame-driven observables the game subscribes to (EveryUpdate, EveryGameObjectUpdate,
// Timer, Where), subscriptions that stop when disposed or when the object they were added to is destroyed, and
// MainThreadDispatcher.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    sealed class FrameObservable : IObservable<long>
    {
        readonly float after;
        readonly bool once;

        public FrameObservable(float after, bool once) { this.after = after; this.once = once; }

        public IDisposable Subscribe(IObserver<long> observer)
        {
            var sub = new Subscription();
            long count = 0;
            float due = Time.time + after;
            Action tick = null;
            tick = () =>
            {
                if (sub.disposed) { Engine.RemoveUpdate(tick); return; }
                if (Time.time < due) return;
                observer.OnNext(count++);
                if (once) { sub.Dispose(); observer.OnCompleted(); }
            };
            Engine.OnUpdate(tick);
            return sub;
        }
    }

    sealed class Subscription : IDisposable
    {
        public bool disposed;
        public void Dispose() => disposed = true;
    }

    sealed class WhereObservable<T> : IObservable<T>
    {
        readonly IObservable<T> source;
        readonly Func<T, bool> predicate;
        public WhereObservable(IObservable<T> source, Func<T, bool> predicate) { this.source = source; this.predicate = predicate; }
        /// <summary>
        /// Source errors are only logged and never reach the observer; UniRx's Where forwards them
        /// to OnError.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer) =>
            source.Subscribe(new ActionObserver<T>(x => { if (predicate(x)) observer.OnNext(x); }, observer.OnCompleted));
    }

    sealed class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> next;
        readonly Action completed;
        public ActionObserver(Action<T> next, Action completed = null) { this.next = next; this.completed = completed; }
        public void OnNext(T value)
        {
            // A handler that throws is logged and later values still arrive; UniRx's Subscribe
            // does not catch it.
            try { next(value); }
            catch (Exception e) { Debug.LogException(e); }
        }
        /// <summary>
        /// Only logs; UniRx's Subscribe with no onError rethrows the error.
        /// </summary>
        public void OnError(Exception error) => Debug.LogException(error);
        public void OnCompleted() => completed?.Invoke();
    }

    public static class Observable
    {
        public static IObservable<long> EveryUpdate() => new FrameObservable(0, false);
        public static IObservable<long> EveryGameObjectUpdate() => new FrameObservable(0, false);
        public static IObservable<long> Timer(TimeSpan dueTime) => new FrameObservable((float)dueTime.TotalSeconds, true);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => new WhereObservable<T>(source, predicate);
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new ActionObserver<T>(onNext));
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// A null component throws here; UniRx disposes the subscription at once instead.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.GetComponent<ObservableDestroyTrigger>() ?? component.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }

    public class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();
        void OnDestroy() { foreach (var d in disposables) d.Dispose(); }
    }

    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        public static void Send(Action<object> action, object state)
        {
            if (Engine.IsMainThread) action(state);
            else Engine.Post(() => action(state));
        }

        public static new Coroutine StartCoroutine(IEnumerator routine) => Engine.Runner.StartCoroutine(routine);
    }
}
