// Host-facing part of the engine stand-in's frame stepper: presses an enabled input action by its name,
// through the first control its bindings name (e.g. "<Keyboard>/space" presses "space").
using System.Linq;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        public static bool PressAction( string actionName )
        {
            var path = InputUpdate.Enabled
                .Where( a => a.name == actionName )
                .SelectMany( a => a.bindings )
                .Select( b => b.effectivePath )
                .FirstOrDefault( p => p != null && p.Contains( '/' ) );
            if ( path == null ) return false;

            Press( path.Substring( path.LastIndexOf( '/' ) + 1 ) );
            return true;
        }
    }
}
