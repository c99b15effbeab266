// Stand-in for Twitch's sign-in server (OAuth), on 127.0.0.1. GET /oauth2/authorize plays the user who allows
// the app: it issues a code and sends the browser back to redirect_uri with the code and the state it was
// given. POST /oauth2/token trades an issued code (grant_type=authorization_code) or refresh token
// (grant_type=refresh_token) for a new access token and refresh token; each code and refresh token works once.
using System;
using System.Collections.Generic;
using System.Net;

namespace LoopbackServers
{
    public class TwitchIdServer : LoopbackServer
    {
        const int SecondsToExpire = 14400;

        readonly HashSet<string> codes = new HashSet<string>();
        readonly HashSet<string> refreshTokens = new HashSet<string>();

        protected override void Answer( HttpListenerRequest request, HttpListenerResponse response )
        {
            var query = request.QueryString;
            var refreshing = query[ "grant_type" ] == "refresh_token";
            switch ( request.Url.AbsolutePath )
            {
                case "/oauth2/authorize":
                    response.Redirect( $"{query[ "redirect_uri" ]}?code={Issue( codes )}&state={query[ "state" ]}" );
                    break;
                case "/oauth2/token" when request.HttpMethod == "POST"
                                          && ( refreshing ? refreshTokens : codes ).Remove( query[ refreshing ? "refresh_token" : "code" ] ?? "" ):
                    Write( response, 200, $"{{\"access_token\":\"{Issue( null )}\",\"refresh_token\":\"{Issue( refreshTokens )}\",\"expires_in\":{SecondsToExpire},\"token_type\":\"bearer\"}}" );
                    break;
                default:
                    Write( response, 400, "{\"status\":400,\"message\":\"Bad Request\"}" );
                    break;
            }
        }

        static string Issue( HashSet<string> issued )
        {
            var value = Guid.NewGuid().ToString( "N" );
            issued?.Add( value );
            return value;
        }
    }
}
