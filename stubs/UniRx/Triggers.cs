// Replacement for UniRx, written here from its callers; runs on the engine stand-in's frame clock.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool isAwake;
        CompositeDisposable disposables;

        internal void Add(IDisposable disposable)
        {
            // OnDestroy runs only for awoken components: until this one is awake, a frame step watches for a destroy.
            if (disposables == null && !isAwake) PlayerLoop.AddFrameWork(WatchUntilAwoken);
            (disposables ??= new CompositeDisposable()).Add(disposable);
        }

        bool WatchUntilAwoken()
        {
            if (isAwake) return false;
            if (this != null) return true;
            disposables.Dispose();
            return false;
        }

        private void Awake() => isAwake = true;
        private void OnDestroy() => disposables?.Dispose();
    }

    public class ObservableDisableTrigger : MonoBehaviour
    {
        Subject<Unit> disabled;

        public IObservable<Unit> OnDisableAsObservable() => disabled ??= new Subject<Unit>();
        private void OnDisable() => disabled?.OnNext(Unit.Default);
    }
}
