// Stand-in for UniTask's UniTask: an awaitable that async methods return (see AsyncMethodBuilders.cs), and the
// waits the game uses. Waits are checked once a frame after the components' Update (EngineLoop.OnUpdate), on
// the thread that steps the frames; a cancelled token ends a wait with OperationCanceledException at its next
// check.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        Update
    }

    [AsyncMethodBuilder( typeof(AsyncUniTaskMethodBuilder) )]
    public readonly struct UniTask
    {
        readonly UniTaskCompletionSource source;

        internal UniTask( UniTaskCompletionSource source ) => this.source = source;

        public static UniTask CompletedTask => default;

        public static UniTask<T> FromResult<T>( T value ) => new UniTask<T>( value );

        /// <summary>Resumes at the next frame check: later in this frame when called from a component's Update.</summary>
        public static UniTask Yield( PlayerLoopTiming timing, CancellationToken cancellationToken ) =>
            WaitUntil( () => true, timing, cancellationToken );

        public static UniTask DelayFrame( int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default )
        {
            var due = Time.frameCount + delayFrameCount;
            return WaitUntil( () => Time.frameCount >= due, delayTiming, cancellationToken );
        }

        /// <summary>Counts scaled game time (Time.deltaTime) from the next frame on, or unscaled time if asked.</summary>
        public static UniTask Delay( TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default )
        {
            var start = Time.frameCount;
            var elapsed = 0d;
            return WaitUntil( () =>
            {
                if ( Time.frameCount > start )
                    elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                return elapsed >= delayTimeSpan.TotalSeconds - 1e-5;
            }, delayTiming, cancellationToken );
        }

        public static UniTask WaitUntil( Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default )
        {
            var source = new UniTaskCompletionSource();
            Action check = null;
            check = () =>
            {
                Exception error = null;
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if ( !predicate() ) return;
                }
                catch ( Exception ex )
                {
                    error = ex;
                }
                EngineLoop.OnUpdate -= check;
                source.Finish( error );
            };
            EngineLoop.OnUpdate += check;
            return source.Task;
        }

        public Awaiter GetAwaiter() => new Awaiter( source );

        public readonly struct Awaiter : INotifyCompletion
        {
            readonly UniTaskCompletionSource source;

            internal Awaiter( UniTaskCompletionSource source ) => this.source = source;

            public bool IsCompleted => source == null || source.IsCompleted;

            public void GetResult() => source?.ThrowIfFailed();

            public void OnCompleted( Action continuation ) => source.OnCompleted( continuation );
        }
    }
}
