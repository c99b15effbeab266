// Stand-in for UniRx's Subject: passes each OnNext value to its current subscribers, in the order they subscribed.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext( T value )
        {
            foreach ( var observer in observers.ToArray() )
                if ( observers.Contains( observer ) )
                    observer.OnNext( value );
        }

        public IDisposable Subscribe( IObserver<T> observer )
        {
            observers.Add( observer );
            return new ActionDisposable( () => observers.Remove( observer ) );
        }
    }
}
