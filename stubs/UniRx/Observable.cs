// Replacement for UniRx, written here from its callers; runs on the engine stand-in's frame clock.
using System;
using System.Collections;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public enum FrameCountType { Update, FixedUpdate, EndOfFrame }

    public static class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        internal static IObserver<T> On<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            new AnonymousObserver<T>(onNext, onError, onCompleted);

        // Subscribes to source with the observer make builds; disposing cd also ends pending frame work.
        static IObservable<R> Relay<T, R>(IObservable<T> source, Func<IObserver<R>, CompositeDisposable, IObserver<T>> make) => Create<R>(o =>
        {
            var cd = new CompositeDisposable();
            cd.Add(source.Subscribe(make(o, cd)));
            return cd;
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(onNext, e => throw e);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            source.Subscribe(On(onNext, onError, () => { }));

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Create<T>(source.Subscribe);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Relay<T, T>(source, (o, cd) => On<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted));

        public static IObservable<T> First<T>(this IObservable<T> source) => Relay<T, T>(source, (o, cd) => On<T>(v =>
        {
            if (cd.IsDisposed) return;
            cd.Dispose();
            o.OnNext(v);
            o.OnCompleted();
        }, o.OnError, () => o.OnError(new InvalidOperationException("The sequence is empty."))));

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Create<T>(o =>
        {
            var cd = new CompositeDisposable();
            // With no sources, left starts at zero and no OnCompleted is ever sent, while UniRx's
            // Merge of an empty set completes at once.
            int left = sources.Length;
            foreach (var s in sources) cd.Add(s.Subscribe(On<T>(o.OnNext, o.OnError, () => { if (--left == 0) o.OnCompleted(); })));
            return cd;
        });

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Create<T>(o =>
        {
            o.OnNext(value);
            return source.Subscribe(o);
        });

        public static IObservable<R> WithLatestFrom<T, U, R>(this IObservable<T> source, IObservable<U> other, Func<T, U, R> selector) =>
            Relay<T, R>(source, (o, cd) =>
            {
                U latest = default;
                bool has = false;
                cd.Add(other.Subscribe(On<U>(u => { latest = u; has = true; }, o.OnError, () => { })));
                return On<T>(t => { if (has) o.OnNext(selector(t, latest)); }, o.OnError, o.OnCompleted);
            });

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            var property = ReactiveProperty<T>.WithoutValue();
            source.Subscribe(v => property.Value = v);
            return property;
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source) => new ObservableYieldInstruction<T>(source);

        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) => Create<Unit>(o =>
        {
            var cd = new CompositeDisposable();
            var running = PlayerLoop.StartCoroutine(RunThenEmit(coroutine(), o, cd));
            cd.Add(new ActionDisposable(() => PlayerLoop.StopCoroutine(running)));
            return cd;
        });

        static IEnumerator RunThenEmit(IEnumerator routine, IObserver<Unit> o, CompositeDisposable cd)
        {
            yield return routine;
            if (cd.IsDisposed) yield break;
            o.OnNext(Unit.Default);
            o.OnCompleted();
        }

        // Time is the frame clock: a wait is a test checked once a frame by a PlayerLoop step.
        static Func<bool> After(TimeSpan time)
        {
            var due = Time.time + (float)time.TotalSeconds;
            return () => Time.time >= due - 1e-4f;
        }

        static Func<bool> AfterFrames(int frames)
        {
            var due = Time.frameCount + frames;
            return () => Time.frameCount >= due;
        }

        static void When(Func<bool> ready, CompositeDisposable cd, Action action)
        {
            PlayerLoop.AddFrameWork(() =>
            {
                if (cd.IsDisposed) return false;
                if (!ready()) return true;
                action();
                return false;
            });
        }

        static IObservable<long> TimerWhen(Func<Func<bool>> wait) => Create<long>(o =>
        {
            var cd = new CompositeDisposable();
            When(wait(), cd, () => { o.OnNext(0L); o.OnCompleted(); });
            return cd;
        });

        public static IObservable<long> Timer(TimeSpan dueTime) => TimerWhen(() => After(dueTime));

        /// <summary>
        /// frameCountType is ignored and the wait always counts the frame clock's frames, while
        /// UniRx counts FixedUpdate or end-of-frame ticks when asked.
        /// </summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType) => TimerWhen(() => AfterFrames(dueTimeFrameCount));

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Relay<T, T>(source, (o, cd) =>
            On<T>(v => When(After(dueTime), cd, () => o.OnNext(v)), o.OnError, () => When(After(dueTime), cd, o.OnCompleted)));

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => ThrottleLast(source, () => After(dueTime));

        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) => ThrottleLast(source, () => AfterFrames(frameCount));

        // Each value starts a new quiet wait; it is emitted only if no newer value comes before its wait ends.
        static IObservable<T> ThrottleLast<T>(IObservable<T> source, Func<Func<bool>> wait) => Relay<T, T>(source, (o, cd) =>
        {
            // Completion bumps latest, so a value still in its quiet wait is dropped, while
            // UniRx's Throttle sends that pending value and then completes.
            int latest = 0;
            return On<T>(v =>
            {
                int id = ++latest;
                var quiet = wait();
                When(() => id != latest || quiet(), cd, () => { if (id == latest) o.OnNext(v); });
            }, o.OnError, () => { latest++; o.OnCompleted(); });
        });

        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => ThrottleFirstBy(source, () => After(dueTime));

        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount) => ThrottleFirstBy(source, () => AfterFrames(frameCount));

        // A value passes while the gate is open, then closes it until its wait ends.
        static IObservable<T> ThrottleFirstBy<T>(IObservable<T> source, Func<Func<bool>> wait) => Relay<T, T>(source, (o, cd) =>
        {
            Func<bool> open = () => true;
            return On<T>(v =>
            {
                if (!open()) return;
                open = wait();
                o.OnNext(v);
            }, o.OnError, o.OnCompleted);
        });

        static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var found = gameObject.GetComponent<T>();
            return found != null ? found : gameObject.AddComponent<T>();
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) disposable.Dispose();
            else GetOrAdd<ObservableDestroyTrigger>(component.gameObject).Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component component) => Relay<T, T>(source, (o, cd) =>
        {
            cd.Add(GetOrAdd<ObservableDisableTrigger>(component.gameObject).OnDisableAsObservable().Subscribe(_ =>
            {
                cd.Dispose();
                o.OnCompleted();
            }));
            return o;
        });

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text) => source.Subscribe(v => text.text = v.ToString());

        public static IObservable<Unit> OnClickAsObservable(this Button button) => Create<Unit>(o =>
        {
            UnityAction click = () => o.OnNext(Unit.Default);
            button.onClick.AddListener(click);
            return new ActionDisposable(() => button.onClick.RemoveListener(click));
        });
    }

    public class ObservableYieldInstruction<T> : CustomYieldInstruction
    {
        bool done;
        /// <summary>
        /// An error only ends the wait and is dropped, while UniRx's yield instruction rethrows it
        /// by default when the coroutine resumes.
        /// </summary>
        public ObservableYieldInstruction(IObservable<T> source) => source.Subscribe(Observable.On<T>(_ => { }, _ => done = true, () => done = true));
        public override bool keepWaiting => !done;
    }
}
