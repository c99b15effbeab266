/*
 * Boots a full game for each test by pointing the data-path environment variables at a folder and
 * adding a MainController to a new object. It then runs the engine loop until the game has loaded.
 * Start resets the loop first, so each call replaces the previous run. Passing the previous
 * DataFolder back in loads what that run saved. Test parallelization is off for the assembly
 * because every test shares the static engine loop, the environment variables and singletons such
 * as GameController.Instance.
 */
using System;
using System.IO;
using Rendania.Controller;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Rendania.Tests
{
    // Starts the program as the example host does, with its data folders in a new temporary folder; a new
    // game's intro is skipped as a player does, by holding escape
    public static class TestHost
    {
        public static string DataFolder { get; private set; }

        static bool GameLoaded() => GameController.Instance != null && GameController.Instance.GameServices.Loaded;

        public static MainController Start( string dataFolder = null, bool skipIntro = true )
        {
            EngineLoop.Reset();
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory( "rendania" ).FullName;
            Environment.SetEnvironmentVariable( "RENDANIA_PERSISTENT_DATA_PATH", DataFolder );
            Environment.SetEnvironmentVariable( "RENDANIA_DATA_PATH", Path.Combine( DataFolder, "Data" ) );
            new GameObject( "Main" ).AddComponent<MainController>();
            return WaitForGame( skipIntro );
        }

        public static MainController WaitForGame( bool skipIntro = true )
        {
            // Either the game loads at once or the intro comes first, so the wait accepts both.
            Assert.True( EngineLoop.RunUntil( () => GameLoaded() || GameObject.Find( "Intro" ) != null, 600 ) );
            if ( !skipIntro || GameLoaded() ) return MainController.Instance;

            EngineLoop.Hold( "escape" );
            EngineLoop.RunUntil( () => GameObject.Find( "Intro" ) == null, 600 );
            EngineLoop.Release( "escape" );
            Assert.True( EngineLoop.RunUntil( GameLoaded, 600 ) );
            return MainController.Instance;
        }
    }
}
