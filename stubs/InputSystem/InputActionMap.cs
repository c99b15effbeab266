// Stand-in for the input system's InputActionMap: a group of actions enabled and disabled together.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public InputAction AddAction( string name, string binding = null )
        {
            var action = new InputAction( name, binding );
            actions.Add( action );
            return action;
        }

        public void Enable() => actions.ForEach( a => a.Enable() );

        public void Disable() => actions.ForEach( a => a.Disable() );
    }
}
