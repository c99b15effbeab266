using UnityEngine.InputSystem.UI;

namespace Rendania.Services
{
    // The software mouse that a gamepad drives on handheld devices
    public class InternalVirtualMouseInput : VirtualMouseInput
    {
    }
}
