// Stand-in for the input system's VirtualMouseInput (UnityEngine.InputSystem.UI): while enabled, a
// software mouse device that a gamepad stick drives. No gamepad is attached here, so it stays still.
namespace UnityEngine.InputSystem.UI
{
    public class VirtualMouseInput : MonoBehaviour
    {
        public Mouse virtualMouse { get; private set; }

        protected virtual void OnEnable()
        {
            virtualMouse = new Mouse( "VirtualMouse", false );
            InputSystem.list.Add( virtualMouse );
        }

        protected virtual void OnDisable()
        {
            InputSystem.list.Remove( virtualMouse );
            virtualMouse = null;
        }
    }
}
