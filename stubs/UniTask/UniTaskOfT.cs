// Stand-in for UniTask's UniTask<T>: an awaitable with a result, returned by async methods and FromResult.
using System;
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder( typeof(AsyncUniTaskMethodBuilder<>) )]
    public readonly struct UniTask<T>
    {
        readonly UniTaskCompletionSource<T> source;
        readonly T result;

        internal UniTask( T result )
        {
            this.result = result;
            source = null;
        }

        internal UniTask( UniTaskCompletionSource<T> source )
        {
            this.source = source;
            result = default;
        }

        public Awaiter GetAwaiter() => new Awaiter( this );

        /// <summary>
        /// Implements only INotifyCompletion, unlike UniTask's awaiter, which is also
        /// ICriticalNotifyCompletion.
        /// </summary>
        public readonly struct Awaiter : INotifyCompletion
        {
            readonly UniTask<T> task;

            internal Awaiter( UniTask<T> task ) => this.task = task;

            public bool IsCompleted => task.source == null || task.source.IsCompleted;

            public T GetResult() => task.source == null ? task.result : task.source.GetResult();

            public void OnCompleted( Action continuation ) => task.source.OnCompleted( continuation );
        }
    }
}
