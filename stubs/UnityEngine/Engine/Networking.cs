// Stand-in for the engine's UnityEngine.Networking: real HTTP GET and form POST through System.Net.Http. The
// answer arrives on a pool thread and is taken in at the next frame (EngineLoop.OnUpdate), where the request's
// operation completes, as the engine completes it on its main thread. The environment variable
// RENDANIA_URL_REDIRECT ("from=to", several split by ';') sends a request whose address starts with `from` to
// `to` instead, so that a run or test reaches a loopback stand-in in place of an outside server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpContent form;

        /// <summary>
        /// Unity's UnityWebRequest has public constructors, but here a request is made through
        /// PostWwwForm or UnityWebRequestTexture.GetTexture.
        /// </summary>
        internal UnityWebRequest( string url, DownloadHandler downloadHandler )
        {
            this.url = url;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; }
        public DownloadHandler downloadHandler { get; }
        public Result result { get; private set; }
        public string error { get; private set; }

        public static string EscapeURL( string s ) => HttpUtility.UrlEncode( s );

        public static UnityWebRequest PostWwwForm( string uri, string form ) => new UnityWebRequest( uri, new DownloadHandler() )
        {
            form = new StringContent( form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded" )
        };

        public void SetRequestHeader( string name, string value ) => headers[ name ] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation( this ) { isDone = false };
            var answer = Fetch();

            void Take()
            {
                if ( !answer.IsCompleted ) return;
                EngineLoop.OnUpdate -= Take;
                (downloadHandler.data, error, result) = answer.Result;
                operation.Finish();
            }

            EngineLoop.OnUpdate += Take;
            return operation;
        }

        async Task<(byte[], string, Result)> Fetch()
        {
            try
            {
                using var message = new HttpRequestMessage( form == null ? HttpMethod.Get : HttpMethod.Post, Redirected( url ) ) { Content = form };
                foreach ( var header in headers )
                    message.Headers.Add( header.Key, header.Value );
                using var response = await client.SendAsync( message, cancel.Token );
                var data = await response.Content.ReadAsByteArrayAsync( cancel.Token );
                return response.IsSuccessStatusCode
                    ? (data, null, Result.Success)
                    : (data, $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}", Result.ProtocolError);
            }
            catch ( Exception ex )
            {
                return (null, ex.Message, Result.ConnectionError);
            }
        }

        static string Redirected( string url )
        {
            var pairs = ( Environment.GetEnvironmentVariable( "RENDANIA_URL_REDIRECT" ) ?? "" ).Split( ';' ).Select( p => p.Split( '=', 2 ) );
            var pair = pairs.FirstOrDefault( p => p.Length == 2 && url.StartsWith( p[ 0 ] ) );
            return pair == null ? url : pair[ 1 ] + url.Substring( pair[ 0 ].Length );
        }

        /// <summary>
        /// Here Dispose only cancels a transfer that is still running, while Unity's Dispose also
        /// frees the request's native resources and, by default, its handlers.
        /// </summary>
        public void Dispose() => cancel.Cancel();

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation( UnityWebRequest webRequest ) => this.webRequest = webRequest;

        public UnityWebRequest webRequest { get; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString( data );
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        /// <summary>
        /// Only a PNG header is read, so a JPEG gives a 0 by 0 texture and no pixels are ever
        /// decoded, whereas Unity's DownloadHandlerTexture decodes the image.
        /// </summary>
        public Texture2D texture => data == null ? null : decoded ??= Texture2D.FromBytes( data );
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture( string uri ) => new UnityWebRequest( uri, new DownloadHandlerTexture() );
    }
}
