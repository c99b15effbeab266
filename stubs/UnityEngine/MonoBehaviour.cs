// Stand-in for the engine's MonoBehaviour: the messages Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable and OnDestroy are found by name, of any access, and called at the points the engine calls
// them; EngineLoop runs Start and the per-frame messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();

        bool awoken;
        bool started;
        bool onEnableCalled;

        internal bool Started => started;

        internal static MethodInfo FindMessage( Type type, string message )
        {
            if ( messages.TryGetValue( (type, message), out var found ) ) return found;

            for ( var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType )
            {
                found = t.GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
                if ( found != null ) break;
            }

            messages[ (type, message) ] = found;
            return found;
        }

        internal bool HasMessage( string message ) => FindMessage( GetType(), message ) != null;

        internal void SendMessageNow( string message )
        {
            var m = FindMessage( GetType(), message );
            if ( m == null ) return;

            try
            {
                // The return value is dropped, so a Start declared to return IEnumerator only
                // builds its enumerator and its body never runs, unlike Unity, which runs such a
                // Start as a coroutine.
                m.Invoke( this, null );
            }
            catch ( TargetInvocationException ex )
            {
                EngineLoop.Report( ex.InnerException ?? ex );
            }
        }

        internal void Awaken()
        {
            if ( !gameObject.activeInHierarchy ) return;

            if ( !awoken )
            {
                awoken = true;
                Live.Add( this );
                SendMessageNow( "Awake" );
            }

            if ( enabled && !onEnableCalled && !isDestroyed )
            {
                onEnableCalled = true;
                SendMessageNow( "OnEnable" );
            }
        }

        internal void OnHierarchyActive( bool isActive )
        {
            if ( isActive )
                Awaken();
            else if ( onEnableCalled )
            {
                onEnableCalled = false;
                SendMessageNow( "OnDisable" );
            }
        }

        internal override void OnEnabledChanged( bool value )
        {
            if ( gameObject == null || !gameObject.activeInHierarchy ) return;

            if ( value )
                Awaken();
            else if ( onEnableCalled )
            {
                onEnableCalled = false;
                SendMessageNow( "OnDisable" );
            }
        }

        internal void RunStart()
        {
            if ( started ) return;
            started = true;
            SendMessageNow( "Start" );
        }

        internal void Kill( bool wasActive )
        {
            if ( onEnableCalled )
            {
                onEnableCalled = false;
                SendMessageNow( "OnDisable" );
            }

            if ( awoken )
                SendMessageNow( "OnDestroy" );
            Live.Remove( this );
        }

        internal override void DestroyNow()
        {
            if ( isDestroyed ) return;
            Kill( gameObject != null && gameObject.activeInHierarchy );
            isDestroyed = true;
            gameObject?.RemoveComponent( this );
        }
    }
}
