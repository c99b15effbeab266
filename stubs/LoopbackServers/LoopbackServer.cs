// Stand-in for an outside web server: a small HTTP server on 127.0.0.1, at a free port, that tests and runs
// start in place of the real one. Each request is answered on a pool thread, one at a time.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LoopbackServers
{
    public abstract class LoopbackServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        protected LoopbackServer()
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            listener.Prefixes.Add( Url );
            listener.Start();
            Serve();
        }

        /// <summary>The server's address, ending in "/".</summary>
        public string Url { get; }

        public static int FreePort()
        {
            var probe = new TcpListener( IPAddress.Loopback, 0 );
            probe.Start();
            var port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
            probe.Stop();
            return port;
        }

        async void Serve()
        {
            while ( listener.IsListening )
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch ( Exception )
                {
                    return;
                }
                lock ( listener )
                    Answer( context.Request, context.Response );
                context.Response.Close();
            }
        }

        protected abstract void Answer( HttpListenerRequest request, HttpListenerResponse response );

        protected static void Write( HttpListenerResponse response, int status, string contentType, byte[] body )
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.OutputStream.Write( body, 0, body.Length );
        }

        protected static void Write( HttpListenerResponse response, int status, string json ) =>
            Write( response, status, "application/json", Encoding.UTF8.GetBytes( json ) );

        public void Dispose() => listener.Close();
    }
}
