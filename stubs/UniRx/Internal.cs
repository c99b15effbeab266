// Helpers of the UniRx stand-in: an observable made from a subscribe function, an observer made from an
// action, a disposable made from an action, and a hook on the engine's frame loop.
using System;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable( Func<IObserver<T>, IDisposable> subscribe ) => this.subscribe = subscribe;

        public IDisposable Subscribe( IObserver<T> observer ) => subscribe( observer );
    }

    sealed class ActionObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;

        public ActionObserver( Action<T> onNext ) => this.onNext = onNext;

        public void OnNext( T value ) => onNext( value );
        public void OnError( Exception error ) => ExceptionDispatchInfo.Throw( error );
        public void OnCompleted() { }
    }

    sealed class ActionDisposable : IDisposable
    {
        Action dispose;

        public ActionDisposable( Action dispose ) => this.dispose = dispose;

        public void Dispose()
        {
            var action = dispose;
            dispose = null;
            action?.Invoke();
        }
    }

    // Calls tick once a frame, after the components' Update (or at the end of the frame), until disposed.
    sealed class FrameHook : IDisposable
    {
        readonly Action tick;
        bool disposed;

        public FrameHook( Action tick, bool endOfFrame )
        {
            this.tick = tick;
            if ( endOfFrame )
                EngineLoop.OnEndOfFrame += Run;
            else
                EngineLoop.OnUpdate += Run;
        }

        void Run()
        {
            if ( !disposed ) tick();
        }

        public void Dispose()
        {
            disposed = true;
            EngineLoop.OnUpdate -= Run;
            EngineLoop.OnEndOfFrame -= Run;
        }
    }
}
