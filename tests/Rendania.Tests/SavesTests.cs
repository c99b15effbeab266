/*
 * Checks saving and loading through the real startup path. TestHost.Start with the data folder
 * loads what an earlier start saved. Restart destroys the main controller and creates a new one in
 * the same process, so build settings changed on the loaded build, such as the backups path or the
 * experimental flag, carry over to the next start. The tests cover the first save, id continuity,
 * backups and their restore into an empty folder, moving old saves into the default profile, log
 * rotation, the autosave with its saving overlay, and recovery from an unreadable save.
 */
using System.Collections.Generic;
using System.IO;
using Rendania.Controller;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Rendania.Tests
{
    public class SavesTests
    {
        /// <summary>
        /// The default profile's save and log files live here, under the host's data folder.
        /// </summary>
        static string DefaultFolder => Path.Combine( TestHost.DataFolder, "DefaultProfile" );

        // Starts the program again in the same process, keeping the loaded build data
        static void Restart()
        {
            Object.Destroy( MainController.Instance.gameObject );
            new GameObject( "Main" ).AddComponent<MainController>();
            TestHost.WaitForGame();
        }

        [Fact]
        public void GameStateIsSavedAndTheNextStartLoadsIt() // J6
        {
            TestHost.Start();
            EngineLoop.Run( 10 ); // the new game's first save
            Assert.False( Serviceable.WasLoaded );
            var id = Serviceable.StateService.GetUniqueId();
            Serviceable.StateService.SaveState();

            TestHost.Start( TestHost.DataFolder );
            Assert.True( Serviceable.WasLoaded );
            // Each GetUniqueId call hands out the next id, so the first call after loading must
            // return one more than the call made before saving.
            Assert.Equal( id + 1, Serviceable.StateService.GetUniqueId() );
        }

        [Fact]
        public void ANewGameIsSavedAtItsStartAndItsBackupIsRestoredOnAFreshFolder() // J6
        {
            TestHost.Start();
            var backups = Directory.CreateTempSubdirectory( "rendania-backups" ).FullName;
            // Set on the build before the first save, so the backup goes to this temporary folder.
            Serviceable.Build.backupsPath = backups;
            // A log file in the data folder must not be copied into the backups.
            File.WriteAllText( Path.Combine( TestHost.DataFolder, "Player.log" ), "not synced" );
            EngineLoop.Run( 10 );

            Restart();
            Assert.True( Serviceable.WasLoaded );
            Assert.True( File.Exists( Path.Combine( backups, "DefaultProfile", "Game.save" ) ) );
            Assert.False( File.Exists( Path.Combine( backups, "Player.log" ) ) );

            var fresh = Directory.CreateTempSubdirectory( "rendania" ).FullName;
            // Pointing the data path at an empty folder means the next start finds no save there;
            // the start must still load a game, and the save must appear in the new profile
            // folder.
            System.Environment.SetEnvironmentVariable( "RENDANIA_PERSISTENT_DATA_PATH", fresh );
            Restart();
            Assert.True( Serviceable.WasLoaded );
            Assert.True( File.Exists( Path.Combine( fresh, "DefaultProfile", "Game.save" ) ) );
        }

        [Fact]
        public void SavesAreMovedIntoTheNewDefaultProfileFolder() // J6
        {
            var folder = Directory.CreateTempSubdirectory( "rendania" ).FullName;
            // A save at the root of the data folder must be moved into DefaultProfile on start and
            // must no longer remain at the root.
            File.WriteAllText( Path.Combine( folder, "Old.save" ), "{}" );
            TestHost.Start( folder );

            Assert.True( File.Exists( Path.Combine( DefaultFolder, "Old.save" ) ) );
            Assert.False( File.Exists( Path.Combine( folder, "Old.save" ) ) );
        }

        [Fact]
        public void ExperimentalLogRotatesOnStart() // J6
        {
            TestHost.Start();
            File.WriteAllText( Path.Combine( DefaultFolder, "Player.log" ), "last run" );
            Serviceable.Build.isExperimental = true;

            Restart();
            // The previous log is kept as Player-prev.log, and a new Player.log holds this run's
            // start line.
            Assert.Equal( "last run", File.ReadAllText( Path.Combine( DefaultFolder, "Player-prev.log" ) ) );
            Assert.Contains( "[Game] Game started", File.ReadAllText( Path.Combine( DefaultFolder, "Player.log" ) ) );
        }

        [Fact]
        public void TheGameAutosavesAndTheOverlayFollowsTheSave() // J6
        {
            TestHost.Start();
            EngineLoop.Run( 10 );
            var seen = new List<bool>();
            // The first false in the expected sequence is the value seen at subscription; the
            // autosave then adds true and then false.
            Serviceable.GameSaveService.IsSaving.Subscribe( seen.Add );
            // Taken shortly before the autosave, after the season's pick took its own
            EngineLoop.Run( 290, 1f );
            // The id is read just before the autosave, so the written file must record it as
            // lastId.
            var saved = Serviceable.StateService.GetUniqueId();

            EngineLoop.Run( 20, 1f );

            Assert.Equal( new[] { false, true, false }, seen );
            Assert.Contains( $"\"lastId\": {saved}", File.ReadAllText( Path.Combine( DefaultFolder, "Game.save" ) ) );
        }

        [Fact]
        public void AGameThatCannotBeLoadedOffersANewOne() // J6
        {
            TestHost.Start();
            EngineLoop.Run( 10 ); // the new game's first save
            // Overwriting the save with unreadable JSON makes the next start fail to load it and
            // show an ErrorPopup.
            File.WriteAllText( Path.Combine( DefaultFolder, "Game.save" ), "{ broken" );
            Object.Destroy( MainController.Instance.gameObject );
            new GameObject( "Main" ).AddComponent<MainController>();
            Assert.True( EngineLoop.RunUntil( () => Object.FindObjectOfType<ErrorPopup>() != null, 600 ) );
            // One more frame lets the popup build its content before the button is looked up by
            // its path.
            EngineLoop.Step();

            Object.FindObjectOfType<ErrorPopup>().transform.Find( "Content/NewGameButton" ).GetComponent<Button>().onClick.Invoke();
            Assert.True( EngineLoop.RunUntil( () => WorldController.Instance != null && WorldController.Instance.Loaded, 600 ) );
            // The new-game button only brings up the world scene. LoadGame then starts the game,
            // which must be a new one rather than a loaded one.
            MainController.Instance.LoadGame();
            Assert.True( EngineLoop.RunUntil( () => GameController.Instance != null && GameController.Instance.GameServices.Loaded, 600 ) );
            Assert.False( Serviceable.WasLoaded );
        }
    }
}
