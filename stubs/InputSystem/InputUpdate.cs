// Part of the input-system stand-in (UnityEngine.InputSystem.LowLevel): the per-frame update. Once a frame
// (EngineLoop.OnUpdate) it samples the mouse position, for the mouse delta, and raises the enabled
// actions' events.
using System.Collections.Generic;

namespace UnityEngine.InputSystem.LowLevel
{
    internal static class InputUpdate
    {
        static readonly List<InputAction> watched = new List<InputAction>();
        static int sampledFrame = -1;
        static Vector2 lastPosition;
        static Vector2 position;

        /// <summary>The host mouse's move since the last frame; zero when the last frame was not sampled.</summary>
        internal static Vector2 MouseDelta
        {
            get
            {
                Sample();
                return position - lastPosition;
            }
        }

        internal static IEnumerable<InputAction> Enabled => watched;

        internal static void Watch( InputAction action )
        {
            if ( !watched.Contains( action ) )
                watched.Add( action );
            // EngineLoop.Reset drops every hook, so each Enable hooks again (once).
            EngineLoop.OnUpdate -= Update;
            EngineLoop.OnUpdate += Update;
        }

        internal static void Unwatch( InputAction action ) => watched.Remove( action );

        static void Sample()
        {
            if ( sampledFrame == Time.frameCount ) return;
            lastPosition = sampledFrame == Time.frameCount - 1 ? position : (Vector2)Input.mousePosition;
            position = Input.mousePosition;
            sampledFrame = Time.frameCount;
        }

        static void Update()
        {
            Sample();
            foreach ( var action in watched.ToArray() )
                action.Update();
        }
    }
}
