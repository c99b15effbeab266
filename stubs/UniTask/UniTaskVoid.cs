// Stand-in for UniTask's UniTaskVoid: the return type of fire-and-forget async methods. Their failures go to
// UniTaskScheduler (AsyncMethodBuilders.cs).
using System.Runtime.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder( typeof(AsyncUniTaskVoidMethodBuilder) )]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }
}
