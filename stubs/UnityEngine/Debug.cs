// Stand-in for the engine's Debug: the log goes to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// This is fixed to true here, while in Unity it is true only in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log( object message ) => Write( LogType.Log, message );
        public static void LogWarning( object message ) => Write( LogType.Warning, message );
        public static void LogError( object message ) => Write( LogType.Error, message );
        public static void LogException( Exception exception )
        {
            EngineLoop.Errors.Add( exception );
            Write( LogType.Exception, exception );
        }

        static void Write( LogType type, object message )
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine( type == LogType.Log ? text : $"{type}: {text}" );
            Application.RaiseLog( text, type == LogType.Exception ? ( message as Exception )?.StackTrace : "", type );
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }
}
