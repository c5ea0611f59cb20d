// Replacement for UniRx, written here from its callers; runs on the engine stand-in's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Toolkit
{
    public abstract class ObjectPool<T> where T : Component
    {
        readonly Queue<T> idle = new Queue<T>();

        protected abstract T CreateInstance();

        public T Rent()
        {
            T instance = null;
            // Objects destroyed while in the pool are skipped.
            while (instance == null && idle.Count > 0) instance = idle.Dequeue();
            if (instance == null) instance = CreateInstance();
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Return(T instance)
        {
            instance.gameObject.SetActive(false);
            idle.Enqueue(instance);
        }

        // Cold: once subscribed, makes up to threshold objects a frame until preloadCount are kept.
        public IObservable<Unit> PreloadAsync(int preloadCount, int threshold)
        {
            return Observable.Create<Unit>(o =>
            {
                var cd = new CompositeDisposable();
                Func<bool> step = () =>
                {
                    if (cd.IsDisposed) return false;
                    for (int i = 0; i < Math.Max(1, threshold) && idle.Count < preloadCount; i++) Return(CreateInstance());
                    if (idle.Count < preloadCount) return true;
                    o.OnNext(Unit.Default);
                    o.OnCompleted();
                    return false;
                };
                if (step()) PlayerLoop.AddFrameWork(step);
                return cd;
            });
        }
    }
}
