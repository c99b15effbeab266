// Stand-in for the outside servers that images are downloaded from: serves the files of one folder on
// 127.0.0.1 (GET /<file name>), and answers 404 for a file that is not there.
using System.IO;
using System.Net;

namespace LoopbackServers
{
    public class ImageServer : LoopbackServer
    {
        readonly string folder;

        public ImageServer( string folder ) => this.folder = folder;

        protected override void Answer( HttpListenerRequest request, HttpListenerResponse response )
        {
            var file = Path.Combine( folder, Path.GetFileName( request.Url.AbsolutePath ) );
            if ( File.Exists( file ) )
                Write( response, 200, "image/" + Path.GetExtension( file ).TrimStart( '.' ), File.ReadAllBytes( file ) );
            else
                Write( response, 404, "{\"message\":\"Not Found\"}" );
        }
    }
}
