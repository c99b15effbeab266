// Host-facing frame stepper of the engine stand-in: only the host program (example/) and tests call it.
// Each Step advances Time, runs Start and Update on live components, then the package hooks (UniRx,
// UniTask), then LateUpdate and the end of the frame. Input given by the host holds for the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        public const float DefaultDeltaTime = 1f / 60f;

        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();

        /// <summary>Runs after the components' Update, before LateUpdate (UniRx and UniTask hook here).</summary>
        public static event Action OnUpdate;
        public static event Action OnLateUpdate;
        public static event Action OnEndOfFrame;

        /// <summary>Exceptions thrown by components' messages or logged, also printed as the engine does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Addresses the program asked the engine to open in a browser.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void Step( float deltaTime = DefaultDeltaTime )
        {
            Time.Advance( deltaTime );
            Input.BeginFrame();

            foreach ( var mb in MonoBehaviour.Live.ToArray() )
                if ( !mb.isDestroyed && mb.isActiveAndEnabled )
                    mb.RunStart();

            RunTimers();

            foreach ( var mb in MonoBehaviour.Live.ToArray() )
                if ( !mb.isDestroyed && mb.isActiveAndEnabled && mb.Started )
                    mb.SendMessageNow( "Update" );

            Guard( OnUpdate );

            foreach ( var mb in MonoBehaviour.Live.ToArray() )
                if ( !mb.isDestroyed && mb.isActiveAndEnabled && mb.Started )
                    mb.SendMessageNow( "LateUpdate" );

            Guard( OnLateUpdate );
            Guard( OnEndOfFrame );
            Input.EndFrame();
        }

        /// <summary>Steps frames until the condition holds; returns false if it did not within maxFrames.</summary>
        public static bool RunUntil( Func<bool> condition, int maxFrames = 10000, float deltaTime = DefaultDeltaTime )
        {
            for ( var i = 0; i < maxFrames; i++ )
            {
                if ( condition() ) return true;
                Step( deltaTime );
            }
            return condition();
        }

        public static void Run( int frames, float deltaTime = DefaultDeltaTime )
        {
            for ( var i = 0; i < frames; i++ )
                Step( deltaTime );
        }

        /// <summary>Destroys every object and clears the frame state, so a test can start the program anew.</summary>
        public static void Reset()
        {
            foreach ( var go in GameObject.All.ToArray() )
                if ( go.transform.parent == null )
                    Object.Destroy( go );
            MonoBehaviour.Live.Clear();
            timers.Clear();
            OnUpdate = null;
            OnLateUpdate = null;
            OnEndOfFrame = null;
            Errors.Clear();
            OpenedUrls.Clear();
            Resources.ClearCache();
            Time.Reset();
            Input.Reset();
        }

        /// <summary>A key or mouse button ("leftButton") goes down and, a frame later, up again.</summary>
        public static void Press( string key )
        {
            Input.Queue( key, true );
            After( 0f, () => Input.Queue( key, false ) );
        }

        public static void Hold( string key ) => Input.Queue( key, true );

        public static void Release( string key ) => Input.Queue( key, false );

        public static void MoveMouse( Vector2 position ) => Input.mousePosition = position;

        public static void Scroll( float delta ) => Input.QueueScroll( new Vector2( 0f, delta ) );

        internal static void After( float seconds, Action action ) => timers.Add( (Time.time + seconds, action) );

        static void RunTimers()
        {
            var due = timers.Where( t => t.at <= Time.time ).ToList();
            foreach ( var t in due )
            {
                timers.Remove( t );
                Guard( t.action );
            }
        }

        static void Guard( Action action )
        {
            if ( action == null ) return;
            foreach ( Action a in action.GetInvocationList() )
            {
                try
                {
                    a();
                }
                catch ( Exception ex )
                {
                    Report( ex );
                }
            }
        }

        internal static void Report( Exception ex ) => Debug.LogException( ex );
    }
}
