/*
 * TwitchAuth runs Twitch's OAuth authorization-code login. It builds a state string from the
 * current time, opens the browser at the authorize URL and waits on a local TwitchHttpListener for
 * the redirect that carries the code and the same state. It then exchanges the code for a token
 * with a POST queued on the shared TwitchRequestsManager. GetTokenFromRefreshToken reuses the same
 * request path with a refresh token. Both paths stamp expireDate from the returned lifetime.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using System.Threading;
using TMPro;
using Rendania.Model.Configs;
using Rendania.Services.Twitch.Networking;

namespace Rendania.Services
{
    // Handles authentication process to get access token
    public class TwitchAuth : Serviceable
    {
        private readonly TwitchRequestsManager requestsManager;
        private readonly CancellationToken destroyToken;
        private TwitchConfig Config => Settings.twitchConfig;

        public TwitchAuth( TwitchRequestsManager requestsManager, CancellationToken destroyToken )
        {
            this.requestsManager = requestsManager;
            this.destroyToken = destroyToken;
        }

        public async UniTask<TwitchAuthToken> LogIn()
        {
            // The same state string goes into the auth URL and to the listener, which rejects a
            // redirect whose state differs.
            string code = await GetCode( CreateRequestState() );
            return await GetTokenFromCode( code );
        }

        private async UniTask<string> GetCode( string requestState )
        {
            Log.Info( "[TW] Geting code..." );

            // OpenBrowserNextFrame runs only up to its yield before returning, so Listen starts
            // the HTTP listener before the browser is opened a frame later.
            OpenBrowserNextFrame( requestState ).Forget();
            return await new TwitchHttpListener().Listen( "code", requestState, Config.GetSuccessHTML(), destroyToken );
        }

        /// <summary>
        /// The current Unix time in milliseconds, as a decimal string.
        /// </summary>
        private string CreateRequestState() => TimeService.Time.ToString();

        private async UniTaskVoid OpenBrowserNextFrame( string requestState )
        {
            await Controller.GetToken().Yield();
            Log.Info( $"[TW] Open URL: {GetAuthURL( requestState )}" );
            Application.OpenURL( GetAuthURL( requestState ) );
        }

        /// <summary>
        /// Only the redirect URI is URL-escaped. The scopes are joined with '+', which query
        /// strings read as spaces.
        /// </summary>
        private string GetAuthURL( string requestState ) =>
            Config.twitchAuthUrl
            + "?client_id=" + Config.clientId
            + "&redirect_uri=" + UnityWebRequest.EscapeURL( Config.authRedirectURL )
            + "&state=" + requestState
            + "&response_type=code"
            + "&scope=" + string.Join( "+", Config.GetScopes() );

        private async UniTask<TwitchAuthToken> GetTokenFromCode( string code )
        {
            Log.Info( "[TW] Get token..." );

            var request = new TwitchEmptyPostRequest<TwitchAuthToken>(
                $"https://id.twitch.tv/oauth2/token?client_id={Config.clientId}&client_secret={Config.clientSecret}&code={code}&grant_type=authorization_code&redirect_uri={UnityWebRequest.EscapeURL( Config.authRedirectURL )}",
                destroyToken
            );
            // This request sends the Client-Id header; the refresh request does not.
            request.SetHeader( "Client-Id", Config.clientId );
            
            requestsManager.Enqueue( request );

            // Completes when the request manager finishes the queued request; errors or
            // cancellation through destroyToken propagate to the caller.
            TwitchAuthToken result = await request.task.Task;
            // The expiry is computed locally: a secondsToExpire of 3600 puts expireDate one hour
            // after the response arrives.
            result.expireDate = TimeService.UtcNow + System.TimeSpan.FromSeconds( result.secondsToExpire );

            return result;
        }

        public async UniTask<TwitchAuthToken> GetTokenFromRefreshToken( string refreshToken )
        {
            Log.Info( "[TW] Get token..." );
            var request = new TwitchEmptyPostRequest<TwitchAuthToken>(
                $"https://id.twitch.tv/oauth2/token?client_id={Config.clientId}&client_secret={Config.clientSecret}&refresh_token={refreshToken}&grant_type=refresh_token",
                destroyToken 
            );
            requestsManager.Enqueue( request );

            TwitchAuthToken result = await request.task.Task;
            result.expireDate = TimeService.UtcNow + System.TimeSpan.FromSeconds( result.secondsToExpire );

            return result;
        }
    }
}
