// Stand-in for UniRx's ReactiveProperty: a value that tells its subscribers the current value on subscribe
// and every later change to a different value.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        readonly Subject<T> changes = new Subject<T>();
        T current;

        public ReactiveProperty() { }

        public ReactiveProperty( T initialValue ) => Value = initialValue;

        public T Value
        {
            get => current;
            set
            {
                if ( EqualityComparer<T>.Default.Equals( current, value ) ) return;
                current = value;
                changes.OnNext( value );
            }
        }

        public IDisposable Subscribe( IObserver<T> observer )
        {
            var subscription = changes.Subscribe( observer );
            observer.OnNext( current );
            return subscription;
        }
    }
}
