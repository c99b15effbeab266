using UnityEngine.InputSystem;

namespace Rendania.Services
{
    public interface IInputService : IService
    {
        InputConfig Config { get; }

        bool WasTriggered( InputAction action, bool ignoreLock = false );
        string GetLMBText();
    }
}
