/*
 * Checks platform-facing services of a started game host: the platform chosen from build flags,
 * the wishlist URL, handheld detection, the conditions HUD following the resolution, keyboard
 * lighting through the Corsair SDK client, cached image downloads, the analytics flush, and the
 * Twitch login against a loopback identity server. Each test calls TestHost.Start before it reads
 * services from Serviceable. Asynchronous UniTask results are pulled through Await, which steps
 * engine frames with a short sleep until the awaiter completes, so that loopback servers answering
 * on other threads can make progress. EngineLoop records the URLs the game opens, and the wishlist
 * and Twitch tests read them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Corsair.GameSDK;
using Cysharp.Threading.Tasks;
using LoopbackServers;
using Rendania.Controller;
using Rendania.Services;
using Rendania.Services.Twitch.Networking;
using Rendania.View.HUD.Conditions;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class PlatformTests
    {
        // J7
        [Fact]
        public void PlatformIsChosenFromTheBuildAndAnswersForTheDevice()
        {
            TestHost.Start();
            // The service is captured before the build flag changes; the wishlist check below
            // expects this instance to still be the dummy service even though the factory then
            // returns a Steam one.
            var platform = Serviceable.PlatformService;

            Serviceable.Build.isPlatformEnabled = true;
            // With isPlatformEnabled set on the same build object, the factory is expected to pick
            // SteamService.
            Assert.IsType<SteamService>( PlatformFactory.Create( Serviceable.Build ) );

            // Assert.IsType returns the cast instance, so Wishlist is called on the dummy service.
            // Exactly one URL must be opened, the Epic wishlist address from settings, or Single
            // throws.
            Assert.IsType<DummyPlatformService>( platform ).Wishlist();
            Assert.Equal( Serviceable.Settings.platformsConfig.EpicWishlistURL, EngineLoop.OpenedUrls.Single() );

            // Only an internal debug build simulates a handheld
            Serviceable.Build.simulateHandheld = true;
            Assert.False( platform.IsHandheldDevice() );

            // The conditions panel moves down on a narrow screen, as the resolution option changes
            EngineLoop.Run( 2 );
            var conditions = UnityEngine.Object.FindObjectOfType<ConditionsHUD>().RectTransform;
            Assert.Equal( -20f, conditions.anchoredPosition.y );
            // The screen size is set before the preference each time. 1920x1200 moves the panel
            // from -20 down to -145, and going back to 1920x1080 restores -20.
            EngineLoop.SetScreen( 1920, 1200 );
            Serviceable.ClientPrefsService.Resolution.Value = new Vector2Int( 1920, 1200 );
            Assert.Equal( -145f, conditions.anchoredPosition.y );
            EngineLoop.SetScreen( 1920, 1080 );
            Serviceable.ClientPrefsService.Resolution.Value = new Vector2Int( 1920, 1080 );
            Assert.Equal( -20f, conditions.anchoredPosition.y );
        }

        // J7
        [Fact]
        public void KeyboardLightingGetsStatesAndEvents()
        {
            // The SDK client is a shared instance, so it is reset before the host starts. This
            // drops the control, states and events left by earlier tests.
            CgSdkClient.Reset();
            TestHost.Start();
            var corsair = (CorsairService)Serviceable.Services.CorsairService;
            var keyboard = CgSdkClient.GetInstance();

            // The empty name in the array is expected to be ignored, and clearing Drizzle leaves
            // only Storm among the states.
            corsair.SetState( new[] { "Storm", "Drizzle", "" } );
            corsair.ClearState( "Drizzle" );
            corsair.SetEvent( "GameWon" );

            // HasControl shows that the service took the keyboard lighting when it started.
            Assert.True( keyboard.HasControl );
            Assert.Equal( new[] { "Storm" }, keyboard.States );
            Assert.Equal( new[] { "GameWon" }, keyboard.Events );
        }

        [Fact]
        public void KeyboardLightingStopsAfterAnSdkError()
        {
            CgSdkClient.Reset();
            TestHost.Start();
            var corsair = (CorsairService)Serviceable.Services.CorsairService;
            var keyboard = CgSdkClient.GetInstance();

            // The failure is armed before any call, so the event is the call that fails. After it
            // the service is expected to send nothing more, leaving both lists empty.
            keyboard.FailNextCall( "device lost" );
            corsair.SetEvent( "GameLost" );
            corsair.SetState( "Storm" );

            Assert.Empty( keyboard.Events );
            Assert.Empty( keyboard.States );
        }

        // J7
        [Fact]
        public void ImageIsDownloadedOnceAndCached()
        {
            // Each run gets its own temporary folder, and the image server serves its files by
            // name.
            var folder = Directory.CreateTempSubdirectory( "images" ).FullName;
            var png = new byte[ 24 ];
            "PNG"u8.CopyTo( png.AsSpan( 1 ) );
            png[ 19 ] = 4;
            png[ 23 ] = 2;
            File.WriteAllBytes( Path.Combine( folder, "banner.png" ), png );
            using var server = new ImageServer( folder );
            TestHost.Start();
            var images = (ImageService)Serviceable.Services.ImageService;

            // Both requests are made before either is awaited, so the second must share the first
            // download. Assert.Same then shows that both return one sprite.
            var first = images.GetImage( server.Url + "banner.png" );
            var second = images.GetImage( server.Url + "banner.png" );
            var sprite = Await( first );
            Assert.Equal( 4, sprite.texture.width );
            Assert.Same( sprite, Await( second ) );

            // Deleting the file shows that the third request is answered from the cache, not from
            // the server.
            File.Delete( Path.Combine( folder, "banner.png" ) );
            Assert.Same( sprite, Await( images.GetImage( server.Url + "banner.png" ) ) );
            // A missing file yields null, and that miss is not cached: once the file exists, the
            // same URL is fetched again and decodes to the expected width.
            Assert.Null( Await( images.GetImage( server.Url + "missing.png" ) ) );
            File.WriteAllBytes( Path.Combine( folder, "missing.png" ), png );
            Assert.Equal( 4, Await( images.GetImage( server.Url + "missing.png" ) ).texture.width );
        }

        // J7
        [Fact]
        public void AnalyticsAreFlushedWhenTheGameSceneStarts()
        {
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured because the flush is visible only as a log line. The
            // finally block restores the real writer even if the start throws.
            Console.SetOut( log );
            try
            {
                TestHost.Start();
                // One frame after start is expected to run the game scene's start and its
                // analytics flush.
                EngineLoop.Step();
            }
            finally
            {
                Console.SetOut( console );
            }

            Assert.Contains( "[Analytics] Flushed", log.ToString() );
        }

        // J8
        [Fact]
        public void TwitchLogInTakesTheRedirectAndRefreshesTheToken()
        {
            using var server = new TwitchIdServer();
            var auth = StartTwitch( server );

            // LogIn is started but not awaited. Two frames let it open the sign-in URL, which the
            // test then fetches itself in place of a browser.
            var login = auth.LogIn();
            EngineLoop.Run( 2 );
            // Fetching the opened URL follows the server's redirect back to the local listener,
            // whose reply must be the configured success page.
            Assert.Equal( Serviceable.Settings.twitchConfig.GetSuccessHTML(), Browse( EngineLoop.OpenedUrls.Single() ) );
            var token = Await( login );
            var refreshed = Await( auth.GetTokenFromRefreshToken( token.refreshToken ) );

            // The expiry is compared in UTC and must lie more than three hours ahead.
            Assert.True( token.expireDate > DateTime.UtcNow.AddHours( 3 ) );
            Assert.NotEqual( token.accessToken, refreshed.accessToken );
            // Presenting the first refresh token a second time must fail.
            Assert.ThrowsAny<Exception>( () => Await( auth.GetTokenFromRefreshToken( token.refreshToken ) ) );
        }

        [Fact]
        public void TwitchRedirectWithAnotherStateIsRefused()
        {
            using var server = new TwitchIdServer();
            var auth = StartTwitch( server );

            var login = auth.LogIn();
            EngineLoop.Run( 2 );
            // Prefixing the state value with 1 changes the state carried through the redirect. The
            // listener must then refuse it, so LogIn fails with InvalidOperationException.
            var redirect = Browse( EngineLoop.OpenedUrls.Single().Replace( "state=", "state=1" ) );

            Assert.NotEqual( Serviceable.Settings.twitchConfig.GetSuccessHTML(), redirect );
            Assert.Throws<InvalidOperationException>( () => Await( login ) );
        }

        // The token endpoint and the browser's sign-in page are the loopback server's; the login listens at a free port
        static TwitchAuth StartTwitch( TwitchIdServer server )
        {
            // Set before TestHost.Start so the host reads it at startup; it pairs the Twitch
            // identity address with the loopback server's URL.
            Environment.SetEnvironmentVariable( "RENDANIA_URL_REDIRECT", "https://id.twitch.tv/=" + server.Url );
            TestHost.Start();
            var config = Serviceable.Settings.twitchConfig;
            config.twitchAuthUrl = server.Url + "oauth2/authorize";
            // A free port is taken for each login so that the redirect listener gets a port of its
            // own.
            config.authRedirectURL = $"http://127.0.0.1:{LoopbackServer.FreePort()}/";
            return new TwitchAuth( new TwitchRequestsManager(), MainController.Instance.GetToken() );
        }

        static string Browse( string url ) => new HttpClient().GetStringAsync( url ).Result;

        // Steps frames while the loopback servers answer on other threads
        static bool Wait( Func<bool> done, int frames = 3000 ) => EngineLoop.RunUntil( () =>
        {
            Thread.Sleep( 1 );
            return done();
        }, frames );

        /// <summary>
        /// GetResult rethrows a failed task's exception, which the refusal and reuse assertions
        /// rely on.
        /// </summary>
        static T Await<T>( UniTask<T> task )
        {
            var awaiter = task.GetAwaiter();
            // Fails the test if the task is still running when Wait's frame budget runs out.
            Assert.True( Wait( () => awaiter.IsCompleted ) );
            return awaiter.GetResult();
        }
    }
}
