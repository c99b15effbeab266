/*
 * Tests the game speed service. Input actions and HUD slots set the speed, a pause drives
 * Time.timeScale to zero, a lock pauses the game and counts refused changes, an effect can block
 * pausing, and the storm autopause preference pauses on the storm season. Two tests save the game
 * and start again on the same data folder to check the speed after loading. Press fires an input
 * action and runs two frames so the change lands before the asserts.
 */
using Rendania.Model;
using Rendania.View.HUD;
using UnityEngine;
using Xunit;

namespace Rendania.Tests
{
    public class TimeTests
    {
        static void Press( string action )
        {
            Assert.True( EngineLoop.PressAction( action ) );
            EngineLoop.Run( 2 );
        }

        [Fact]
        public void SpeedFollowsTheInputActionsAndIsSavedWithTheGame() // J5
        {
            TestHost.Start();
            var time = Serviceable.TimeScaleService;

            Press( "TimeFaster" );
            // One step faster from the normal 1 gives 1.5.
            Assert.Equal( 1.5f, time.Scale.Value );
            Press( "TimeSlower" );
            Assert.Equal( 1f, time.Scale.Value );
            Press( "Pause" );
            Assert.True( time.IsPaused() );
            Assert.Equal( 0f, Time.timeScale );
            Press( "Pause" );
            Assert.Equal( 1f, time.Scale.Value );
            EngineLoop.Click( Object.FindObjectsOfType<TimeScaleSlot>()[ 3 ].gameObject );
            Assert.Equal( 2f, time.Scale.Value );
            Press( "GameSpeed4" );
            // GameSpeed4 gives a scale of 3, and Time.timeScale follows it while the game is not
            // paused.
            Assert.Equal( 3f, Time.timeScale );

            Serviceable.StateService.SaveState();
            // Starting on the saved folder loads that game, which brings back speed 3.
            TestHost.Start( TestHost.DataFolder );
            Assert.Equal( 3f, Serviceable.TimeScaleService.Scale.Value );
        }

        [Fact]
        public void TimeLockPausesAndRefusesChangesUntilReleased() // J5
        {
            TestHost.Start();
            var time = Serviceable.TimeScaleService;
            var refused = 0;

            time.Lock( this, () => refused++ );
            Assert.True( time.IsPaused() );
            // A speed change while locked is refused: the game stays paused and the refusal
            // callback runs once.
            Press( "GameSpeed2" );
            Assert.True( time.IsPaused() );
            Assert.Equal( 1, refused );

            time.Release( this );
            Assert.Equal( 1f, time.Scale.Value );
        }

        [Fact]
        public void PauseBlockedByAnEffectIsRefused() // J5
        {
            TestHost.Start();
            Serviceable.Settings.GetEffect( "PauseBlock" ).Apply();

            Press( "Pause" );
            Assert.False( Serviceable.TimeScaleService.IsPaused() );
        }

        [Fact]
        public void AGameSavedPausedLoadsRunningWhenAnEffectBlocksThePause()
        {
            TestHost.Start();
            Press( "Pause" );
            Serviceable.Settings.GetEffect( "PauseBlock" ).Apply();
            Serviceable.StateService.SaveState();

            TestHost.Start( TestHost.DataFolder );
            // The game was saved while paused, but the pause block makes it load running at speed
            // 1.
            Assert.Equal( 1f, Serviceable.TimeScaleService.Scale.Value );
        }

        [Fact]
        public void AutopausePausesOnTheSeasonsItsPrefsName() // J5
        {
            TestHost.Start();
            var calendar = Serviceable.CalendarService;
            Serviceable.ClientPrefsService.StormAutopause.Value = true;

            // The game runs through clearance without pausing; only the arrival of the storm
            // pauses it.
            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Clearance, 200, 1f ) );
            Assert.False( Serviceable.TimeScaleService.IsPaused() );
            Assert.True( EngineLoop.RunUntil( () => calendar.Season == Season.Storm, 200, 1f ) );
            Assert.True( Serviceable.TimeScaleService.IsPaused() );
        }
    }
}
