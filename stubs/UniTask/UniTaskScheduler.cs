// Stand-in for UniTask's UniTaskScheduler: where the failure of a task that nothing awaits goes. A cancellation
// is dropped; any other failure goes to UnobservedTaskException when something listens to it, else it is
// reported as the engine reports exceptions.
using System;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskScheduler
    {
        public static event Action<Exception> UnobservedTaskException;

        internal static void PublishUnobservedTaskException( Exception exception )
        {
            if ( exception is OperationCanceledException )
                return;
            if ( UnobservedTaskException != null )
                UnobservedTaskException( exception );
            else
                EngineLoop.Report( exception );
        }
    }
}
