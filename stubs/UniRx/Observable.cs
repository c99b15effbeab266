// Stand-in for UniRx's Observable: the frame and time sources the game uses, driven by the engine stand-in's
// frame loop (EngineLoop), and the operators it calls. Time counts from the frame after the subscription, in
// scaled game time (Time.deltaTime) unless ignoreTimeScale asks for Time.unscaledDeltaTime.
using System;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> EveryUpdate() => Frames( () => () => true, false );

        public static IObservable<long> EveryEndOfFrame() => Frames( () => () => true, false, true );

        public static IObservable<long> Interval( TimeSpan period, bool ignoreTimeScale = false ) =>
            Frames( () => Clock( period.TotalSeconds, ignoreTimeScale ), false );

        public static IObservable<long> Timer( TimeSpan dueTime, bool ignoreTimeScale = false ) =>
            Frames( () => Clock( dueTime.TotalSeconds, ignoreTimeScale ), true );

        public static IDisposable Subscribe<T>( this IObservable<T> source, Action<T> onNext ) =>
            source.Subscribe( new ActionObserver<T>( onNext ) );

        public static IObservable<T> Where<T>( this IObservable<T> source, Func<T, bool> predicate ) =>
            new AnonymousObservable<T>( observer => source.Subscribe( value =>
            {
                if ( predicate( value ) ) observer.OnNext( value );
            } ) );

        /// <summary>Passes each value on after the given seconds of game time.</summary>
        public static IObservable<T> Delay<T>( this IObservable<T> source, float seconds, bool ignoreTimeScale = false ) =>
            Later( source, () => Frames( () => Clock( seconds, ignoreTimeScale ), true ) );

        /// <summary>Passes each value on in the given number of frames.</summary>
        public static IObservable<T> DelayFrame<T>( this IObservable<T> source, int frameCount ) =>
            Later( source, () => Frames( () =>
            {
                var due = Time.frameCount + frameCount;
                return () => Time.frameCount >= due;
            }, true ) );

        public static IObservable<T> SkipLatestValueOnSubscribe<T>( this IReadOnlyReactiveProperty<T> source ) =>
            new AnonymousObservable<T>( observer =>
            {
                var subscribing = true;
                var subscription = source.Subscribe( value =>
                {
                    if ( !subscribing ) observer.OnNext( value );
                } );
                subscribing = false;
                return subscription;
            } );

        // Emits 0, 1, 2 ... on the frames where the check made for the subscription says so; once only if once.
        static IObservable<long> Frames( Func<Func<bool>> makeCheck, bool once, bool endOfFrame = false ) =>
            new AnonymousObservable<long>( observer =>
            {
                var due = makeCheck();
                var count = 0L;
                FrameHook hook = null;
                hook = new FrameHook( () =>
                {
                    if ( !due() ) return;
                    if ( once ) hook.Dispose();
                    observer.OnNext( count++ );
                }, endOfFrame );
                return hook;
            } );

        // True each time another period has passed since it was made; checked once a frame.
        static Func<bool> Clock( double period, bool ignoreTimeScale )
        {
            var start = Time.frameCount;
            var elapsed = 0d;
            return () =>
            {
                if ( Time.frameCount == start ) return false;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                if ( elapsed < period - 1e-5 ) return false;
                elapsed = Math.Min( elapsed - period, period );
                return true;
            };
        }

        static IObservable<T> Later<T>( IObservable<T> source, Func<IObservable<long>> wait ) =>
            new AnonymousObservable<T>( observer =>
            {
                var subscriptions = new CompositeDisposable();
                subscriptions.Add( source.Subscribe( value => subscriptions.Add( wait().Subscribe( _ => observer.OnNext( value ) ) ) ) );
                return subscriptions;
            } );
    }
}
