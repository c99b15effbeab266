// Stand-in for the input system's InputControl: a named part of a device (a key, a button, the pointer
// position), reached by a path such as "/Keyboard/space".
using System.Text;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal readonly string name;

        internal InputControl( InputDevice device, string name )
        {
            this.device = device ?? (InputDevice)this;
            this.name = name;
        }

        public InputDevice device { get; }
        public string path => device == this ? "/" + name : device.path + "/" + name;
        public string displayName => DisplayName( name );
        public virtual float magnitude => 0f;

        /// <summary>"leftShift" gives "Left Shift", "f1" gives "F1".</summary>
        internal static string DisplayName( string controlName )
        {
            var text = new StringBuilder();
            foreach ( var c in controlName )
            {
                if ( text.Length > 0 && char.IsUpper( c ) )
                    text.Append( ' ' );
                text.Append( text.Length == 0 ? char.ToUpperInvariant( c ) : c );
            }
            return text.ToString();
        }
    }
}
