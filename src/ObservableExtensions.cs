using System;
using UniRx;
using UnityEngine;

namespace Rendania
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// For handlers that don't need the value.
        /// </summary>
        public static IDisposable Subscribe<T>( this IObservable<T> source, Action onNext ) => source.Subscribe( _ => onNext() );

        /// <summary>
        /// For filters that don't need the value.
        /// </summary>
        public static IObservable<T> Where<T>( this IObservable<T> source, Func<bool> predicate ) => source.Where( _ => predicate() );

        /// <summary>
        /// Passes the values on only while the component's object is active.
        /// </summary>
        public static IObservable<T> WhenActive<T>( this IObservable<T> source, Component component ) =>
            source.Where( _ => component.gameObject.activeInHierarchy );

        public static IObservable<T> WhenActive<T>( this IObservable<T> source, GameObject go ) => source.Where( _ => go.activeInHierarchy );

        public static void OnNext( this Subject<Unit> subject ) => subject.OnNext( Unit.Default );

        public static IObservable<T> WhereNot<T>( this IObservable<T> source, Func<T, bool> predicate ) => source.Where( value => !predicate( value ) );
    }
}
