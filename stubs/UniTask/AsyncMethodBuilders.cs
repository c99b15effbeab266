// Stand-in for UniTask's async method builders, which let `async UniTask`, `async UniTask<T>` and
// `async UniTaskVoid` methods compile and run. A method runs synchronously up to its first unfinished await and
// resumes where that await's continuation is called.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    public struct AsyncUniTaskMethodBuilder
    {
        UniTaskCompletionSource source;

        public static AsyncUniTaskMethodBuilder Create() => default;

        public UniTask Task => source?.Task ?? default;

        public void Start<TStateMachine>( ref TStateMachine stateMachine ) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine( IAsyncStateMachine stateMachine ) { }

        public void SetResult() => source?.Finish( null );

        public void SetException( Exception exception ) => ( source ??= new UniTaskCompletionSource() ).Finish( exception );

        public void AwaitOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );

        /// <summary>
        /// This calls the awaiter's OnCompleted, where UniTask's own builder calls
        /// UnsafeOnCompleted, so the context-flowing path of a critical awaiter is taken here. The
        /// same holds for the other two builders.
        /// </summary>
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        UniTaskCompletionSource<T> source;
        T result;

        public static AsyncUniTaskMethodBuilder<T> Create() => default;

        public UniTask<T> Task => source?.Task ?? new UniTask<T>( result );

        public void Start<TStateMachine>( ref TStateMachine stateMachine ) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine( IAsyncStateMachine stateMachine ) { }

        public void SetResult( T value )
        {
            if ( source == null )
                result = value;
            else
                source.TrySetResult( value );
        }

        public void SetException( Exception exception ) => ( source ??= new UniTaskCompletionSource<T>() ).Finish( exception );

        public void AwaitOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );
    }

    public struct AsyncUniTaskVoidMethodBuilder
    {
        UniTaskCompletionSource source;

        public static AsyncUniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>( ref TStateMachine stateMachine ) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine( IAsyncStateMachine stateMachine ) { }

        public void SetResult() { }

        public void SetException( Exception exception ) => UniTaskScheduler.PublishUnobservedTaskException( exception );

        public void AwaitOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>( ref TAwaiter awaiter, ref TStateMachine stateMachine )
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine =>
            awaiter.OnCompleted( Builders.Resume( ref source, ref stateMachine ) );
    }

    static class Builders
    {
        // The source is made before the state machine is boxed, so the box and the method's own copy share it;
        // the box is made once and kept in the source.
        internal static Action Resume<TSource, TStateMachine>( ref TSource source, ref TStateMachine stateMachine )
            where TSource : UniTaskCompletionSource, new() where TStateMachine : IAsyncStateMachine
        {
            source ??= new TSource();
            return source.resume ??= ( (IAsyncStateMachine)stateMachine ).MoveNext;
        }
    }
}
