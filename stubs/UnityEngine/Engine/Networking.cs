// Stand-in for the engine's UnityEngine.Networking: real HTTP GET through System.Net.Http. The answer
// arrives on a pool thread and is taken in at the next frame (EngineLoop.OnUpdate), where the request's
// operation completes, as the engine completes it on its main thread.
using System;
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
                using var response = await client.GetAsync( url, cancel.Token );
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
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        public Texture2D texture => data == null ? null : decoded ??= Texture2D.FromBytes( data );
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture( string uri ) => new UnityWebRequest( uri, new DownloadHandlerTexture() );
    }
}
