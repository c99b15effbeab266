// Stand-in for UniTask's extensions the game calls: Forget, AsUniTask on a Task, AttachExternalCancellation,
// and ToUniTask on the engine's asynchronous operations; a web request that did not succeed throws.
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskExtensions
    {
        /// <summary>Runs the task on without awaiting it; a failure other than cancellation is reported.</summary>
        public static void Forget( this UniTask task ) => Observe( task ).Forget();

        static async UniTaskVoid Observe( UniTask task ) => await task;

        /// <summary>The task is watched once a frame, so that the awaiting code goes on on the frame thread.</summary>
        public static async UniTask AsUniTask( this Task task )
        {
            if ( !task.IsCompleted )
                await UniTask.WaitUntil( () => task.IsCompleted );
            task.GetAwaiter().GetResult();
        }

        /// <summary>Ends with OperationCanceledException at the first frame check after the token is cancelled.</summary>
        public static async UniTask AttachExternalCancellation( this UniTask task, CancellationToken cancellationToken )
        {
            var awaiter = task.GetAwaiter();
            if ( !awaiter.IsCompleted )
                await UniTask.WaitUntil( () => awaiter.IsCompleted, PlayerLoopTiming.Update, cancellationToken );
            awaiter.GetResult();
        }

        public static UniTask ToUniTask( this AsyncOperation operation )
        {
            var source = new UniTaskCompletionSource();
            operation.completed += _ => source.Finish( null );
            return source.Task;
        }

        public static async UniTask<UnityWebRequest> ToUniTask( this UnityWebRequestAsyncOperation operation )
        {
            await ( (AsyncOperation)operation ).ToUniTask();
            var request = operation.webRequest;
            if ( request.result != UnityWebRequest.Result.Success )
                throw new System.Exception( $"{request.url}: {request.error}" );
            return request;
        }

        public static async UniTask<Object> ToUniTask( this ResourceRequest request )
        {
            await ( (AsyncOperation)request ).ToUniTask();
            return request.asset;
        }
    }
}
