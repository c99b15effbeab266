// Stand-in for the input system's devices: the keyboard and the mouse read the host's input state
// (keys by their control names: "space", "a", "f1", "leftShift"; mouse buttons "leftButton" ...);
// no gamepad is attached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputDevice : InputControl
    {
        readonly bool host;
        internal readonly List<InputControl> children = new List<InputControl>();

        internal InputDevice( string name, bool host ) : base( null, name )
        {
            this.host = host;
        }

        public bool enabled { get; internal set; } = true;
        /// <summary>
        /// This stub counts only button presses and releases. The Input System counts any state
        /// event, so there a mouse that only moved reads as updated.
        /// </summary>
        public bool wasUpdatedThisFrame => children.OfType<ButtonControl>().Any( b => b.wasPressedThisFrame || b.wasReleasedThisFrame );

        /// <summary>Whether the controls read the host's input state.</summary>
        internal bool Live => host && enabled;

        internal T Add<T>( T control ) where T : InputControl
        {
            children.Add( control );
            return control;
        }

        internal InputControl Find( string controlName ) =>
            children.FirstOrDefault( c => string.Equals( c.name, controlName, StringComparison.OrdinalIgnoreCase ) );
    }

    public class Keyboard : InputDevice
    {
        readonly Dictionary<Key, ButtonControl> keys = new Dictionary<Key, ButtonControl>();

        Keyboard() : base( "Keyboard", true )
        {
            foreach ( var key in Enum.GetValues<Key>().Where( k => k != Key.None ) )
            {
                var name = key.ToString();
                name = name.StartsWith( "Digit" ) ? name.Substring( 5 ) : char.ToLowerInvariant( name[ 0 ] ) + name.Substring( 1 );
                keys[ key ] = Add( new ButtonControl( this, name ) );
            }
            anyKey = Add( new ButtonControl( this, "anyKey", keys.Values.ToArray() ) );
        }

        public static Keyboard current { get; } = new Keyboard();

        public ButtonControl anyKey { get; }

        public ButtonControl this[ Key key ] => keys[ key ];
    }

    public class Mouse : InputDevice
    {
        internal Mouse( string name, bool host ) : base( name, host )
        {
            position = Add( new Vector2Control( this, "position", () => Input.mousePosition ) );
            delta = Add( new Vector2Control( this, "delta", () => InputUpdate.MouseDelta ) );
            scroll = Add( new Vector2Control( this, "scroll", () => Input.mouseScrollDelta ) );
            leftButton = Add( new ButtonControl( this, "leftButton" ) );
            rightButton = Add( new ButtonControl( this, "rightButton" ) );
            middleButton = Add( new ButtonControl( this, "middleButton" ) );
        }

        /// <summary>
        /// In this stub this is always the host mouse, even while a virtual mouse is attached; in
        /// the Input System it is the mouse most recently added or used.
        /// </summary>
        public static Mouse current { get; } = new Mouse( "Mouse", true );

        public Vector2Control position { get; }
        public Vector2Control delta { get; }
        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
    }

    public class Gamepad : InputDevice
    {
        Gamepad() : base( "Gamepad", false ) { }

        public static ReadOnlyArray<Gamepad> all => new ReadOnlyArray<Gamepad>( InputSystem.list.OfType<Gamepad>().ToArray() );
        public static Gamepad current => all.Count > 0 ? all[ all.Count - 1 ] : null;
    }
}
