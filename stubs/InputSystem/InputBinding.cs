// Stand-in for the input system's InputBinding: the control path an action is bound to
// ("<Keyboard>/space"). Bindings are not overridden here, so the effective path is the path.
using System;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public struct InputBinding
    {
        public string path;

        public string effectivePath => path;

        /// <summary>The bound control's display name: "<Keyboard>/leftShift" gives "Left Shift".</summary>
        public string ToDisplayString() => string.IsNullOrEmpty( path ) ? "" : InputControl.DisplayName( path.Substring( path.LastIndexOf( '/' ) + 1 ) );
    }
}
