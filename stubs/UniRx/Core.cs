// Replacement for UniRx, written here from its callers; runs on the engine stand-in's frame clock.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    internal sealed class ActionDisposable : IDisposable
    {
        Action action;
        public ActionDisposable(Action action) => this.action = action;

        public void Dispose()
        {
            var a = action;
            action = null;
            a?.Invoke();
        }
    }

    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A null item is not rejected here, while UniRx's CompositeDisposable throws
        /// ArgumentNullException at once; a kept null fails only later, in Clear or Dispose.
        /// </summary>
        public void Add(IDisposable item)
        {
            if (IsDisposed) item.Dispose();
            else items.Add(item);
        }

        public void Clear()
        {
            var all = items.ToArray();
            items.Clear();
            foreach (var item in all) item.Dispose();
        }

        public void Dispose()
        {
            IsDisposed = true;
            Clear();
        }
    }

    internal sealed class AnonymousObservable<T>(Func<IObserver<T>, IDisposable> subscribe) : IObservable<T>
    {
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    // Stops at its first OnError or OnCompleted.
    internal sealed class AnonymousObserver<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted) : IObserver<T>
    {
        bool stopped;

        public void OnNext(T value)
        {
            if (!stopped) onNext(value);
        }

        public void OnError(Exception error) => Stop(() => onError(error));
        public void OnCompleted() => Stop(onCompleted);

        void Stop(Action last)
        {
            if (stopped) return;
            stopped = true;
            last();
        }
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        Action<IObserver<T>> stop;

        public void OnNext(T value)
        {
            // A snapshot that skips observers an earlier one disposed during this call.
            foreach (var o in observers.ToArray())
                if (observers.Contains(o)) o.OnNext(value);
        }

        public void OnError(Exception error) => Stop(o => o.OnError(error));
        public void OnCompleted() => Stop(o => o.OnCompleted());

        void Stop(Action<IObserver<T>> end)
        {
            if (stop != null) return;
            stop = end;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) end(o);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (stop != null) stop(observer);
            else observers.Add(observer);
            return new ActionDisposable(() => observers.Remove(observer));
        }
    }

    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();
        /// <summary>
        /// The dictionary is used without a lock, unlike UniRx's MessageBroker, which locks around
        /// its subjects.
        /// </summary>
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message) => Get<T>().OnNext(message);
        public IObservable<T> Receive<T>() => Get<T>().AsObservable();

        Subject<T> Get<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return (Subject<T>)s;
        }
    }
}
