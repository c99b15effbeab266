// Part of the engine stand-in: the input state. The host gives keys (by name, as the input system names them:
// "space", "escape", "a", "f1", "leftShift" ...), mouse moves, buttons and scroll through EngineLoop; they
// hold for the next frame. The input-system stand-in reads the same state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
        static readonly HashSet<string> pressed = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
        static readonly HashSet<string> released = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
        static readonly List<(string key, bool down)> pending = new List<(string, bool)>();
        static Vector2 pendingScroll;

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        internal static bool IsHeld( string key ) => held.Contains( key );
        internal static bool WasPressed( string key ) => pressed.Contains( key );
        internal static bool WasReleased( string key ) => released.Contains( key );

        internal static void Queue( string key, bool down ) => pending.Add( (key, down) );
        internal static void QueueScroll( Vector2 delta ) => pendingScroll += delta;

        internal static void BeginFrame()
        {
            foreach ( var (key, down) in pending )
            {
                if ( down && held.Add( key ) ) pressed.Add( key );
                if ( !down && held.Remove( key ) ) released.Add( key );
            }
            pending.Clear();
            mouseScrollDelta = pendingScroll;
            pendingScroll = Vector2.zero;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            pending.Clear();
            pendingScroll = Vector2.zero;
            mouseScrollDelta = Vector2.zero;
            mousePosition = Vector3.zero;
        }
    }
}
