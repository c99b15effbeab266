// Stand-in for the engine's Application. dataPath and persistentDataPath are folders that the environment
// variables RENDANIA_DATA_PATH and RENDANIA_PERSISTENT_DATA_PATH can point elsewhere; OpenURL hands the
// address to the host (EngineLoop.OpenedUrls) instead of a browser.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback( string condition, string stackTrace, LogType type );

        public static event LogCallback logMessageReceived;

        public static bool isEditor => false;
        public static bool isFocused => true;

        public static string dataPath => Folder( "RENDANIA_DATA_PATH", Path.Combine( AppContext.BaseDirectory, "Data" ) );

        public static string persistentDataPath => Folder( "RENDANIA_PERSISTENT_DATA_PATH",
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "Rendania" ) );

        static string Folder( string variable, string fallback )
        {
            var path = Environment.GetEnvironmentVariable( variable );
            if ( string.IsNullOrEmpty( path ) ) path = fallback;
            Directory.CreateDirectory( path );
            return path;
        }

        public static void OpenURL( string url )
        {
            Debug.Log( $"[Engine] Open URL {url}" );
            EngineLoop.OpenedUrls.Add( url );
        }

        internal static void RaiseLog( string condition, string stackTrace, LogType type ) =>
            logMessageReceived?.Invoke( condition, stackTrace, type );
    }}
