// Stand-in for UniTask's UniTaskCompletionSource<T>: a task finished by hand. Continuations run at once, on
// the thread that finishes it.
using System;
using System.Runtime.ExceptionServices;

namespace Cysharp.Threading.Tasks
{
    public class UniTaskCompletionSource
    {
        Action continuations;
        Exception error;

        // The resume action of the async method whose task this is (AsyncMethodBuilders.cs).
        internal Action resume;

        internal bool IsCompleted { get; private set; }

        internal UniTask Task => new UniTask( this );

        /// <summary>
        /// Every exception, OperationCanceledException included, simply fails the task here, while
        /// UniTask's own source records that one as a cancellation.
        /// </summary>
        public bool TrySetException( Exception exception ) => Finish( exception );

        internal bool Finish( Exception exception )
        {
            if ( IsCompleted ) return false;
            IsCompleted = true;
            error = exception;
            var next = continuations;
            continuations = null;
            next?.Invoke();
            return true;
        }

        internal void OnCompleted( Action continuation )
        {
            if ( IsCompleted )
                continuation();
            else
                continuations += continuation;
        }

        internal void ThrowIfFailed()
        {
            if ( error != null ) ExceptionDispatchInfo.Throw( error );
        }
    }

    public class UniTaskCompletionSource<T> : UniTaskCompletionSource
    {
        T result;

        public new UniTask<T> Task => new UniTask<T>( this );

        public bool TrySetResult( T value )
        {
            if ( IsCompleted ) return false;
            result = value;
            return Finish( null );
        }

        internal T GetResult()
        {
            ThrowIfFailed();
            return result;
        }
    }
}
