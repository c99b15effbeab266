/*
 * TwitchHttpListener is a one-shot local HTTP server for the OAuth redirect. Listen stores the
 * expected key and state, ties disposal to the cancellation token, starts a per-frame poll and
 * arms a single HttpListener accept. The accept callback runs off the main thread: it validates
 * the query, sends the success page and stops the listener, leaving the code in result. The
 * main-thread Update sees that field and completes the task. Any error inside the callback
 * disposes everything and fails the task instead.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using System.Net;
using System.Text;
using System.Threading;
using UniRx;
using UnityEngine.Assertions;
using Rendania.Model.Configs;

namespace Rendania.Services
{
    // Starts simple http server, gets URL exactly one time, stops and exits, no connection left open  
    public class TwitchHttpListener : Serviceable, IDisposable
    {
        /// <summary>
        /// Readonly and completed with Try methods, so it settles at most once per instance.
        /// </summary>
        readonly UniTaskCompletionSource<string> task = new UniTaskCompletionSource<string>();
        string state;
        /// <summary>
        /// Written on the listener's callback thread and read by Update on the main thread. A
        /// non-null value is the signal that the request succeeded.
        /// </summary>
        string result;
        string successHTML;
        string resultKey;
        HttpListener listener;
        IDisposable routine;

        private TwitchConfig Config => Settings.twitchConfig;

        public async UniTask<string> Listen( string resultKey, string state, string successHTML, CancellationToken cancellationToken )
        {
            // Asserts that the listener is not already running when Listen is called.
            Assert.IsNull( listener );
            this.state = state;
            this.resultKey = resultKey;
            this.successHTML = successHTML;

            AttachToCancellationToken( cancellationToken );
            SetUpRoutine();
            SetUpListener();

            Log.Info( $"[TW] Server started on {Config.authRedirectURL}" );
            return await task.Task;
        }

        private void AttachToCancellationToken( CancellationToken cancellationToken )
        {
            // Disposes this instance when the token is cancelled, which stops both the listener
            // and the poll.
            this.AddTo( cancellationToken );
        }

        private void SetUpRoutine()
        {
            // Polling from the update loop makes the task complete on the main thread rather than
            // on the listener's callback thread.
            routine = RXService.EveryUpdate().Subscribe( _ => Update() );
        }

        void SetUpListener()
        {
            listener = new HttpListener();
            listener.Prefixes.Add( Config.authRedirectURL );
            listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
            listener.Start();
            // Only one accept is armed and it is never re-armed, so only the first incoming
            // request is handled.
            listener.BeginGetContext( IncomingHttpRequest, listener );
        }

        private void Update()
        {
            // Nothing to do until the callback has stored a valid result.
            if ( result == null ) return;

            DisposeRoutine();
            // The poll is disposed before completing the task, so the result is delivered only
            // once.
            task.TrySetResult( result );
        }

        void IncomingHttpRequest( IAsyncResult result )
        {
            try
            {
                ProcessResult( result );
            }
            catch ( Exception e )
            {
                // Stops the listener and poll first so no further requests or frames touch this
                // instance, then fails the awaiting task.
                Dispose();
                task.TrySetException( e );
            }
        }

        void ProcessResult( IAsyncResult asyncResult )
        {
            var httpContext = listener.EndGetContext( asyncResult );
            HttpListenerRequest httpRequest = httpContext.Request;

            LogHttpContent( httpContext );
            SetResultFromRequest( httpRequest );
            SendResponseToUser( httpContext.Response, GetResponseToSend() );
            DisposeListener();
        }

        private void SetResultFromRequest( HttpListenerRequest httpRequest )
        {
            // QueryString.Get returns null for a missing key. A missing result parameter then
            // throws a NullReferenceException on Length, which the catch in IncomingHttpRequest
            // also handles.
            string temp_result = httpRequest.QueryString.Get( resultKey );
            string temp_state = httpRequest.QueryString.Get( "state" );

            // A request with an empty result or a wrong or missing state throws, which fails the
            // task in IncomingHttpRequest.
            if ( temp_result.Length > 0 && state == temp_state )
                result = temp_result;
            else
                throw new InvalidOperationException( "[TW] Callback request did not carry a valid result and state." );
        }

        private void SendResponseToUser( HttpListenerResponse httpResponse, byte[] buffer )
        {
            httpResponse.ContentLength64 = buffer.Length;
            httpResponse.ContentType = "text/html; charset=utf-8";
            httpResponse.OutputStream.Write( buffer, 0, buffer.Length );
            // Closing the output stream finishes the response so the browser receives the page.
            httpResponse.OutputStream.Close();
        }

        private byte[] GetResponseToSend() => Encoding.UTF8.GetBytes( successHTML );

        static void LogHttpContent( HttpListenerContext httpContext )
        {
            Log.Info( "[TW] === Incoming HTTP ===" );
            Log.Info( $"[TW] Method: {httpContext.Request.HttpMethod}" );
            Log.Info( $"[TW] LocalUrl: {httpContext.Request.Url.LocalPath}" );

            // Only parameter names are logged, never their values.
            if ( httpContext.Request.QueryString.AllKeys.Length > 0 )
            {
                foreach ( string key in httpContext.Request.QueryString.AllKeys )
                {
                    Log.Info( $"[TW] Key: {key}" );
                }
            }

            Log.Info( "[TW] === END ===" );
        }

        public void Dispose()
        {
            // Safe to call more than once, because both helpers return early once their field is
            // null.
            DisposeListener();
            DisposeRoutine();
        }

        private void DisposeListener()
        {
            // The field is cleared after Stop so a later Dispose skips it.
            if ( listener == null ) return;

            listener.Stop();
            listener = null;
        }

        private void DisposeRoutine()
        {
            // Cleared after disposal so Update's call and a later Dispose do not dispose it twice.
            if ( routine == null ) return;

            routine.Dispose();
            routine = null;
        }
    }
}
