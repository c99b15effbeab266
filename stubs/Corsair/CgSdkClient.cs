// Stand-in for the RGB keyboard SDK's client (Corsair.GameSDK): keeps the game it was given and the
// states and events it was sent, for the host and tests to read. A call before the protocol handshake,
// or any call after the host's FailNextCall, throws an SDK error.
using System;
using System.Collections.Generic;

namespace Corsair.GameSDK
{
    public class CgSdkClient
    {
        static CgSdkClient instance;

        readonly HashSet<string> states = new HashSet<string>();
        readonly List<string> events = new List<string>();
        bool handshaken;
        string failure;

        public static CgSdkClient GetInstance() => instance ??= new CgSdkClient();

        /// <summary>Host-facing: forgets the client, so the next GetInstance starts anew.</summary>
        public static void Reset() => instance = null;

        public string Game { get; private set; }
        public bool HasControl { get; private set; }
        public IReadOnlyCollection<string> States => states;
        public IReadOnlyList<string> Events => events;

        /// <summary>Host-facing: the next call throws a CgSdkException with this message.</summary>
        public void FailNextCall( string message ) => failure = message;

        public void PerformProtocolHandshake()
        {
            Call( needsHandshake: false );
            handshaken = true;
        }

        public void RequestControl()
        {
            Call();
            HasControl = true;
        }

        public void SetGame( string game )
        {
            Call();
            Game = game;
        }

        public void SetState( string state )
        {
            Call();
            states.Add( state );
        }

        public void ClearState( string state )
        {
            Call();
            states.Remove( state );
        }

        public void SetEvent( string name )
        {
            Call();
            events.Add( name );
        }

        void Call( bool needsHandshake = true )
        {
            var message = failure ?? ( needsHandshake && !handshaken ? "protocol handshake not performed" : null );
            failure = null;
            if ( message != null )
                throw new CgSdkException( message );
        }
    }

    public class CgSdkException : Exception
    {
        public CgSdkException( string message ) : base( message ) { }
    }
}
