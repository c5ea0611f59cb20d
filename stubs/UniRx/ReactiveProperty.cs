// Replacement for UniRx, written here from its callers; runs on the engine stand-in's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField] T value;
        // Private and not [SerializeField]: neither serialized nor copied, made when first needed.
        Subject<T> changed;
        // Set only by ToReactiveProperty: nothing to replay until the first value.
        bool noValueYet;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) => value = initialValue;
        internal static ReactiveProperty<T> WithoutValue() => new ReactiveProperty<T> { noValueYet = true };

        public T Value
        {
            get => value;
            set
            {
                if (!noValueYet && EqualityComparer<T>.Default.Equals(this.value, value)) return;
                noValueYet = false;
                this.value = value;
                changed?.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = (changed ??= new Subject<T>()).Subscribe(observer);
            if (!noValueYet) observer.OnNext(value);
            return subscription;
        }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }
}
