/*
 * Queues the Send of each request and runs one loop that awaits them in turn; the sending flag
 * keeps a second loop from starting while the first still has work.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Rendania.Services.Twitch.Networking
{
    // Sends the enqueued requests one at a time, in order
    public class TwitchRequestsManager
    {
        readonly Queue<Func<UniTask>> queue = new Queue<Func<UniTask>>();
        bool sending;

        public void Enqueue<T>( TwitchEmptyPostRequest<T> request )
        {
            queue.Enqueue( request.Send );
            if ( !sending )
                SendAll().Forget();
        }

        async UniTaskVoid SendAll()
        {
            // Set before the first await, so an Enqueue made while a request is in flight only
            // adds to the queue.
            sending = true;
            while ( queue.Count > 0 )
                await queue.Dequeue()();
            sending = false;
        }
    }
}
