/*
 * Wraps one POST with an empty form body: headers are gathered with SetHeader before sending, and
 * Send fills task with the parsed answer or with the failure. Callers wait on task rather than on
 * Send. Send itself never throws, since every exception, cancellation included, ends in the catch.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace Rendania.Services.Twitch.Networking
{
    // A POST with no body; the JSON answer fills the task's result, a failed request fails it
    public class TwitchEmptyPostRequest<T>
    {
        public readonly UniTaskCompletionSource<T> task = new UniTaskCompletionSource<T>();

        readonly string url;
        readonly CancellationToken cancellationToken;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public TwitchEmptyPostRequest( string url, CancellationToken cancellationToken )
        {
            this.url = url;
            this.cancellationToken = cancellationToken;
        }

        public void SetHeader( string name, string value ) => headers[ name ] = value;

        public async UniTask Send()
        {
            try
            {
                // Cancellation is checked only here, before the request goes out, so cancelling
                // later does not stop a request under way.
                cancellationToken.ThrowIfCancellationRequested();
                using UnityWebRequest request = UnityWebRequest.PostWwwForm( url, "" );
                foreach ( var header in headers )
                    request.SetRequestHeader( header.Key, header.Value );

                // UniTask's conversion throws on a network or HTTP error, which the catch turns
                // into a failed task.
                await request.SendWebRequest().ToUniTask();
                task.TrySetResult( JSON.FromJson<T>( request.downloadHandler.text ) );
            }
            catch ( Exception ex )
            {
                task.TrySetException( ex );
            }
        }
    }
}
