// Stand-in for the input system's controls (UnityEngine.InputSystem.Controls): buttons and 2D vectors
// that read the host's input state (UnityEngine.Input) while their device is a live host device.
using System;
using System.Linq;

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        readonly ButtonControl[] anyOf;

        /// <summary>With anyOf, the button is held while any of those is (a keyboard's anyKey).</summary>
        internal ButtonControl( InputDevice device, string name, ButtonControl[] anyOf = null ) : base( device, name )
        {
            this.anyOf = anyOf;
        }

        public bool isPressed => Held( true );
        public bool wasPressedThisFrame => isPressed && !Held( false );
        public bool wasReleasedThisFrame => !isPressed && Held( false );
        public override float magnitude => isPressed ? 1f : 0f;

        /// <summary>Whether the button is held in this frame (now) or was in the frame before.</summary>
        bool Held( bool now )
        {
            if ( anyOf != null ) return anyOf.Any( b => b.Held( now ) );
            if ( !device.Live ) return false;
            return now ? Input.IsHeld( name ) : !Input.WasPressed( name ) && ( Input.IsHeld( name ) || Input.WasReleased( name ) );
        }
    }

    public class Vector2Control : InputControl
    {
        readonly Func<Vector2> read;

        internal Vector2Control( InputDevice device, string name, Func<Vector2> read ) : base( device, name )
        {
            this.read = read;
        }

        public Vector2 value => device.Live ? read() : Vector2.zero;
        public override float magnitude => value.magnitude;

        public Vector2 ReadValue() => value;
    }
}
