/*
 * Contract for reading input: the action config, a reactive gamepad flag, the mouse position and a
 * cancel stream. It also offers per-action and per-key queries, world-mouse queries by button
 * index, and strings for showing bindings and mouse buttons.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rendania.Services
{
    public interface IInputService : IService
    {
        InputConfig Config { get; }
        ReactiveProperty<bool> IsGamepad { get; }
        Vector2 MousePosition { get; }
        IObservable<Unit> OnCancel { get; }

        /// <summary>
        /// ignoreLock defaults to false, so a plain call does not skip the lock this flag names.
        /// </summary>
        bool WasTriggered( InputAction action, bool ignoreLock = false );
        bool IsTriggering( InputAction action );
        bool GetKey( Key keyboardKey );
        float GetMouseScrollDelta();
        bool WasCanceled();
        bool IsOverUI();
        bool IsWorldClicked();
        bool IsWorldMouse();
        bool IsWorldMouse( int button );
        bool IsWorldMouseDown( int button );
        bool IsWorldMouseUp( int button );
        bool IsWorldDragging( int button );
        string GetControlDisplayString( InputAction action );
        string GetControlDisplayString( KeybindType keybind );
        string GetOptionalControlDisplayString( InputAction action );
        string GetLMBText();
        string GetRMBText();
        string GetMMBText();
    }
}
