// Stand-in for the input system's InputAction: a named action bound to control paths such as
// "<Keyboard>/space" or "<Mouse>/leftButton", resolved against the attached devices whenever it is read.
// A button action is triggered in the frame a bound button goes down; performed and canceled are raised
// once a frame (EngineLoop.OnUpdate) when the action starts and stops being actuated.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public class InputAction
    {
        [SerializeField] string actionName;
        [SerializeField] List<InputBinding> actionBindings = new List<InputBinding>();
        bool actuated;

        public InputAction() { }

        public InputAction( string name = null, string binding = null )
        {
            actionName = name;
            if ( binding != null )
                AddBinding( binding );
        }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public string name => actionName;
        public bool enabled { get; private set; }
        public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>( actionBindings.ToArray() );
        public ReadOnlyArray<InputControl> controls => new ReadOnlyArray<InputControl>( Controls().ToArray() );
        public InputControl activeControl => enabled ? Controls().FirstOrDefault( c => c.magnitude > 0f ) : null;
        public bool triggered => enabled && Controls().OfType<ButtonControl>().Any( b => b.wasPressedThisFrame );

        public void AddBinding( string path ) => actionBindings.Add( new InputBinding { path = path } );

        public void Enable()
        {
            enabled = true;
            InputUpdate.Watch( this );
        }

        public void Disable()
        {
            enabled = false;
            InputUpdate.Unwatch( this );
            Update();
        }

        /// <summary>A float is the strongest actuation (a held button gives 1); a Vector2 the first moved vector control.</summary>
        public T ReadValue<T>() where T : struct
        {
            var moved = enabled ? Controls().Where( c => c.magnitude > 0f ).ToList() : new List<InputControl>();
            if ( typeof(T) == typeof(float) )
                return (T)(object)moved.Select( c => c.magnitude ).DefaultIfEmpty().Max();
            if ( typeof(T) == typeof(Vector2) )
                return (T)(object)moved.OfType<Vector2Control>().Select( c => c.value ).FirstOrDefault();
            throw new InvalidOperationException( $"Cannot read a {typeof(T).Name} from the action '{name}'" );
        }

        internal void Update()
        {
            var now = enabled && Controls().Any( c => c.magnitude > 0f );
            if ( now == actuated ) return;
            actuated = now;
            ( now ? performed : canceled )?.Invoke( new CallbackContext() );
        }

        IEnumerable<InputControl> Controls() => actionBindings.SelectMany( b => InputSystem.Resolve( b.effectivePath ) );

        public struct CallbackContext { }
    }
}
