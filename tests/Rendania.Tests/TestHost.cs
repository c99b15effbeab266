using System;
using System.IO;
using Rendania.Controller;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Rendania.Tests
{
    // Starts the program as the example host does, with its data folders in a new temporary folder
    public static class TestHost
    {
        public static string DataFolder { get; private set; }

        public static MainController Start( string dataFolder = null )
        {
            EngineLoop.Reset();
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory( "rendania" ).FullName;
            Environment.SetEnvironmentVariable( "RENDANIA_PERSISTENT_DATA_PATH", DataFolder );
            Environment.SetEnvironmentVariable( "RENDANIA_DATA_PATH", Path.Combine( DataFolder, "Data" ) );
            new GameObject( "Main" ).AddComponent<MainController>();
            Assert.True( EngineLoop.RunUntil( () => GameController.Instance != null && GameController.Instance.GameServices.Loaded, 600 ) );
            return MainController.Instance;
        }
    }
}
