// Stand-in for the input system's InputSystem: the attached devices (the host's keyboard and mouse, and
// virtual mice while enabled) and the resolution of binding paths to their controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly List<InputDevice> list = new List<InputDevice> { Keyboard.current, Mouse.current };

        public static ReadOnlyArray<InputDevice> devices => new ReadOnlyArray<InputDevice>( list.ToArray() );

        public static void DisableDevice( InputDevice device, bool keepSendingEvents = false ) => device.enabled = false;

        /// <summary>Releases the device's held buttons; the host's keys go up in the next frame.</summary>
        public static void ResetDevice( InputDevice device, bool alsoResetDontResetControls = false )
        {
            foreach ( var button in device.children.OfType<ButtonControl>().Where( b => b.isPressed ) )
                Input.Queue( button.name, false );
        }

        /// <summary>"<Keyboard>/space" gives the control "space" of every attached keyboard.</summary>
        internal static IEnumerable<InputControl> Resolve( string path )
        {
            var match = Regex.Match( path ?? "", @"^<(\w+)>/(.+)$" );
            if ( !match.Success ) return Enumerable.Empty<InputControl>();
            return list.Where( d => string.Equals( d.GetType().Name, match.Groups[ 1 ].Value, StringComparison.OrdinalIgnoreCase ) )
                .Select( d => d.Find( match.Groups[ 2 ].Value ) )
                .Where( c => c != null );
        }
    }
}
