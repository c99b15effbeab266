/*
 * Checks meta time, menu credits and the intro. Meta time spent in game must grow by at least the
 * 50 ms slept and by no more than the wall time plus one second. The credits show the team line
 * and close on a held escape, leaving the menu. Starting without skipping the intro shows it
 * before any game exists, and holding escape skips it until the game loads.
 */
using Rendania.Services;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using Rendania.Controller;
using TMPro;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class CutscenesTests
    {
        /// <summary>
        /// Escape is held for 130 steps as a long press and then released, which cancels both the
        /// credits and the intro.
        /// </summary>
        static void HoldCancel()
        {
            EngineLoop.Hold( "escape" );
            EngineLoop.Run( 130 );
            EngineLoop.Release( "escape" );
            EngineLoop.Run( 2 );
        }

        [Fact]
        public void CreditsRollFromTheMenuTheIntroIsSkippedAndMetaTimeTicks() // J24
        {
            var main = TestHost.Start();
            var stats = Serviceable.MetaStateService.Stats;
            var played = stats.timeSpentInGame;
            var clock = Stopwatch.StartNew();
            Thread.Sleep( 50 );
            EngineLoop.Run( 61, 1f );
            Assert.InRange( stats.timeSpentInGame - played, 0.05, clock.Elapsed.TotalSeconds + 1 );

            ( (CreditsService)Serviceable.CreditsService ).ShowMenuCredits();
            EngineLoop.Run( 3 );
            var credits = GameObject.Find( "Credits" );
            Assert.Contains( "The Rendania team", credits.GetComponentsInChildren<TMP_Text>().Select( t => t.text ) );
            HoldCancel();
            Assert.NotNull( GameObject.Find( "Menu" ) );

            TestHost.Start( skipIntro: false );
            Assert.NotNull( GameObject.Find( "Intro" ) );
            // While the intro plays there is no GameController yet.
            Assert.Null( GameController.Instance );
            HoldCancel();
            Assert.True( EngineLoop.RunUntil( () => GameController.Instance != null && GameController.Instance.GameServices.Loaded, 60 ) );
        }
    }
}
