/*
 * Sends messages and exceptions to Unity's console at the matching severity.
 */
using System;
using UnityEngine;

namespace Rendania
{
    public static class Log
    {
        public static void Info( string message ) => Debug.Log( message );

        public static void Warning( string message ) => Debug.LogWarning( message );

        public static void Error( string message ) => Debug.LogError( message );

        /// <summary>
        /// Error with an exception logs exactly as Exception does, through Debug.LogException.
        /// </summary>
        public static void Error( Exception ex ) => Debug.LogException( ex );

        public static void Exception( Exception ex ) => Debug.LogException( ex );
    }
}
