/*
 * Per-frame input hub for pointer, mouse buttons, cancel, scroll and binding labels. Loading
 * enables the action config, builds state for three mouse buttons and subscribes UpdateInput to
 * every frame. Each frame, UpdateInput runs device tracking, button edge and drag state, cancel
 * detection, pointer position and throttled scroll, in that order. Queries read raw controls or
 * the per-frame MouseButtonState, and the lock-aware ones return false or zero while the input
 * Lockable is held. Both Lockables are replaced on each scene loading transition. When
 * VirtualMouse is set, its mouse stands in for the hardware mouse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem.Utilities;

namespace Rendania.Services {
public class InputService : Service, IInputService {
    /// <summary>
    /// Minimum unscaled seconds between two emitted scroll events; wheel input inside that window
    /// is dropped, not queued.
    /// </summary>
    private const float scrollInputInterval = 0.2f;
    /// <summary>
    /// Drag distance in pixels at 160 dpi; CalculateMinDistanceToDrag scales it up on denser
    /// screens.
    /// </summary>
    private const float defaultPixelDragThreshold = 20f;
    private Subject<float> scrollSubject = new();
    private Subject<Unit> cancelSubject = new();
    /// <summary>
    /// Starting at float.MinValue makes the first scroll always pass the interval check.
    /// </summary>
    private float lastScroll = float.MinValue;
    /// <summary>
    /// Gate for the lock-aware queries; ResetLock replaces it instead of releasing holders.
    /// </summary>
    private Lockable inputLock = new();
    /// <summary>
    /// Separate lock that only suppresses WasCanceled and so the OnCancel stream; the general input
    /// lock does not affect cancel.
    /// </summary>
    private Lockable cancelInput = new();
    /// <summary>
    /// Indexed by button number: 0 left, 1 right, 2 middle, matching GetGeneralMouseButtonControl.
    /// </summary>
    private InputService.MouseButtonState[] mouseButtons;
    /// <summary>
    /// Reused by GetControls and cleared on each call, so a returned list is only valid until the
    /// next call.
    /// </summary>
    private List<InputControl> controlsCache = new();
    public InputConfig Config { get; } = new();
    public ReactiveProperty<Vector2> PointerScreenPosition { get; } = new();
    /// <summary>
    /// Holds the previous frame's PointerScreenPosition, so the difference between the two is the
    /// last frame's pointer movement.
    /// </summary>
    public ReactiveProperty<Vector2> PointerLastScreenPosition { get; } = new();
    public ReactiveProperty<InputDevice> CurrentDevice { get; } = new();
    /// <summary>
    /// When non-null, its virtualMouse replaces Mouse.current for position, scroll and the general
    /// button controls.
    /// </summary>
    public ReactiveProperty<InternalVirtualMouseInput> VirtualMouse { get; set; } =
        new();
    public ReactiveProperty<bool> IsGamepad { get; } = new();
    public ReactiveProperty<bool> IsGamepadPointer { get; } = new();

    public Vector2 MousePosition {
        get {
            // With neither a virtual nor a hardware mouse, zero is returned rather than reading a
            // null mouse.
            if (!this.HasAnyMouse())
                return Constants.Vector2Zero;
            return this.GetCurrentMouse().position.ReadValue();
        }
    }

    public IObservable<float> OnScrollInput => (IObservable<float>)this.scrollSubject;

    public IObservable<Unit> OnCancel => (IObservable<Unit>)this.cancelSubject;

    /// <summary>
    /// Mouse states are built before the per-frame subscription so UpdateButtons always has its
    /// array. PrepareForHandheld is not awaited, so loading finishes without waiting for the
    /// platform service.
    /// </summary>
    protected override UniTask OnLoading() {
        this.PrepareInput();
        this.PrepareMouseStates();
        this.SetUpUpdate();
        this.PrepareForSceneChanges();
        this.PrepareForHandheld().Forget();
        return UniTask.CompletedTask;
    }

    private async UniTaskVoid PrepareForHandheld() {
        // Keyboard is the starting device; on handheld, GetLastUsedDevice keeps it until other
        // input is seen.
        this.CurrentDevice.Value = (InputDevice)Keyboard.current;
        await Tasks.WaitUntil((Func<bool>)(() => Serviceable.PlatformService.IsReady),
                              this.DestroyToken);
        // Outside handheld and the editor, every gamepad is disabled, and this repeats every five
        // seconds until the service is destroyed.
        if (Serviceable.IsHandheld || Application.isEditor)
            return;
        Serviceable.RXService.Interval(5f)
           .Subscribe<long>((Action<long>)(_ => this.DisableAllPads()))
           .AddTo(this.destroyDisposables);
    }

    private void DisableAllPads() {
        for (int index = 0; index < Gamepad.all.Count; ++index)
            InputSystem.DisableDevice(Gamepad.all[index], false);
    }

    private void PrepareInput() { this.Config.Enable(); }

    private void PrepareMouseStates() {
        this.mouseButtons = new InputService.MouseButtonState[3];
        for (int index = 0; index < 3; ++index)
            this.mouseButtons[index] = new InputService.MouseButtonState(index);
    }

    private void SetUpUpdate() {
        Serviceable.RXService.EveryUpdate()
           .Subscribe<long>((Action<long>)(_ => this.UpdateInput()));
    }

    private void PrepareForSceneChanges() {
        // Each scene loading transition drops every lock holder by replacing both Lockables.
        Serviceable.Controller.OnSceneLoadingTransition
           .Subscribe<int>((Action<int>)(_ => this.ResetLock()));
    }

    /// <summary>
    /// Buttons must update before cancel, because WasCanceled reads the isClickFrame that
    /// UpdateButtons sets this frame. Exceptions are logged and swallowed so that a failing step
    /// does not escape the per-frame subscription.
    /// </summary>
    private void UpdateInput() {
        try {
            this.UpdateDevice();
            this.UpdateButtons();
            this.UpdateCancel();
            this.UpdatePointerPos();
            this.UpdateScrollInput();
        } catch (Exception ex) {
            Log.Exception(ex);
        }
    }

    private void UpdateDevice() {
        // Device tracking runs only on handheld. Elsewhere CurrentDevice stays the keyboard set at
        // load and IsGamepad stays false.
        if (!Serviceable.IsHandheld)
            return;
        this.CurrentDevice.Value = this.GetLastUsedDevice();
        this.IsGamepad.Value = this.CurrentDevice.Value is Gamepad;
        this.IsGamepadPointer.Value = this.IsUsingGamepadPointer();
    }

    /// <summary>
    /// While a gamepad is current, the flag turns on if no mouse exists or the virtual stick moves,
    /// and off when the hardware mouse moves; otherwise it keeps its last value.
    /// </summary>
    private bool IsUsingGamepadPointer() {
        if (!this.IsGamepad.Value)
            return false;
        if (Mouse.current == null)
            return true;
        if (this.IsVectorTriggering(this.Config.UI.VirtualStick))
            return true;
        return Mouse.current.delta.magnitude > 0.0 ? false : this.IsGamepadPointer.Value;
    }

    private InputDevice GetLastUsedDevice() {
        // A keyboard press wins over gamepad activity in the same frame; with neither, the
        // previous device is kept.
        if (Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame)
            return (InputDevice)Keyboard.current;
        return Gamepad.current != null && Gamepad.current.wasUpdatedThisFrame
                   ? (InputDevice)Gamepad.current
                   : this.CurrentDevice.Value;
    }

    private void UpdateCancel() {
        if (!this.WasCanceled())
            return;
        this.cancelSubject.OnNext(Unit.Default);
    }

    private void UpdatePointerPos() {
        // The old value is copied before the new one is read, so both properties describe
        // consecutive frames.
        this.PointerLastScreenPosition.Value = this.PointerScreenPosition.Value;
        this.PointerScreenPosition.Value = this.MousePosition;
    }

    private void UpdateScrollInput() {
        float mouseScrollDelta = this.GetMouseScrollDelta();
        // Deltas under 0.01 count as no scroll. Example: ticks at t=1.00 and t=1.15 emit only the
        // first, since 1.15 < 1.00 + 0.2; a tick at t=1.25 emits again.
        if (Mathf.Abs(mouseScrollDelta) < 0.01f ||
            Time.unscaledTime < this.lastScroll + scrollInputInterval)
            return;
        this.lastScroll = Time.unscaledTime;
        this.scrollSubject.OnNext(mouseScrollDelta);
    }

    /// <summary>
    /// Reads the vertical scroll of the virtual mouse if set, else the hardware mouse.
    /// </summary>
    public float GetMouseScrollDelta() { return this.GetCurrentMouse().scroll.value.y; }

    public bool WasCanceled() {
        // A cancel is a click, not a drag, of the cancel button chosen in client prefs, and it is
        // blocked only by the cancel lock.
        return !this.IsCancelLocked() &&
               this.IsWorldClicked(Serviceable.ClientPrefsService.CancelMouseButton.Value);
    }

    public bool IsOverUI() { return EventSystem.current.IsPointerOverGameObject(); }

    public bool WasTriggeredAny() {
        return this.WasTriggered(Serviceable.InputConfig.AnyKeyboard);
    }

    public bool WasTriggered(InputAction              action,
                             bool                     ignoreLock = false) {
        // With ignoreLock true, a triggered action is reported even while input is locked.
        return (ignoreLock || !this.IsLocked()) && action.triggered;
    }

    public bool IsTriggering(InputAction action) {
        return !this.IsLocked() && this.GetAxisValue(action) > 0.0f;
    }

    public bool IsVectorTriggering(InputAction action) {
        // Unlike GetVectorValue, this ignores the input lock.
        return action.ReadValue<Vector2>().magnitude > 0.0f;
    }

    public bool GetKey(Key keyboardKey) {
        return Keyboard.current != null && Keyboard.current[keyboardKey].isPressed;
    }

    public bool GetKeyDown(Key keyboardKey) {
        return Keyboard.current != null && Keyboard.current[keyboardKey].wasPressedThisFrame;
    }

    public float GetAxisValue(InputAction action) {
        return !this.IsLocked() ? action.ReadValue<float>() : 0.0f;
    }

    public Vector2 GetVectorValue(InputAction action) {
        return !this.IsLocked() ? action.ReadValue<Vector2>() : Constants.Vector2Zero;
    }

    public string GetOptionalControlDisplayString(InputAction action) {
        // On gamepad this returns null so nothing is appended; otherwise it returns a leading
        // space and brackets, e.g. " [E]".
        return this.IsGamepad.Value ? null : " [" + this.GetBindingsName(action) + "]";
    }

    public string GetControlDisplayString(InputAction action) {
        return this.IsGamepad.Value
                   ? this.GetBindingsName(action)
                   : "[" + this.GetBindingsName(action) + "]";
    }

    /// <summary>
    /// Only the first binding decides the None case. Without a control on CurrentDevice, or when
    /// the user culture is unsupported, the first binding's display string is shown in upper case.
    /// Otherwise glyphs for the matching controls are shown.
    /// </summary>
    public string GetBindingsName(InputAction action) {
        ReadOnlyArray<InputBinding> bindings = action.bindings;
        if (bindings.Count == 0 || StringExtensions.IsNone(bindings[0].effectivePath))
            return this.GetText(Texts.None);
        List<InputControl> controls = this.GetControls(action);
        if (controls.Count == 0 || !this.IsSupportedLoca())
            return bindings[0].ToDisplayString().ToUpperInvariant();
        return controls.Count != 1 ? this.GetMultipleBindingsName(controls)
                                   : this.ControlToDisplayGlyph(controls[0]);
    }

    /// <summary>
    /// Glyphs are joined with " + ", and no separator follows the last control. Example: on
    /// keyboard, Shift and A give "SHIFT + A".
    /// </summary>
    private string GetMultipleBindingsName(List<InputControl> controls) {
        StringBuilder builder = new StringBuilder();
        foreach (InputControl control in controls) {
            builder.Append(this.ControlToDisplayGlyph(control));
            if (control != (controls.Last<InputControl>())) {
                builder.Append(" + ");
            }
        }
        return builder.ToString();
    }

    public string ControlToDisplayGlyph(InputControl control) {
        // On gamepad this gives a rich-text sprite tag named from the control path; otherwise it
        // gives the upper-cased display name.
        return this.IsGamepad.Value ? "<sprite name=ig_" +
                                      this.GetIconNameFromControl(control) +
                                      ">" : control.displayName.ToUpperInvariant();
    }

    private string GetIconNameFromControl(InputControl control) {
        // The leading device segment is stripped and the remaining slashes become underscores.
        // Example: /Gamepad/dpad/up becomes dpad_up, giving the sprite ig_dpad_up.
        return Regex.Replace(control.path, "^/[^/]*/", "").Replace('/', '_');
    }

    private List<InputControl> GetControls(InputAction action) {
        // Only controls on CurrentDevice are kept, so off handheld only keyboard controls can
        // match.
        this.controlsCache.Clear();
        foreach (InputControl control in action.controls) {
            if (control.device == this.CurrentDevice.Value)
                this.controlsCache.Add(control);
        }
        return this.controlsCache;
    }

    public string GetShortcutLabel(InputAction action) {
        // The text key is KeyBindingActionPrefix followed by the action name.
        return this.GetText(Texts.KeyBindingActionPrefix + action.name);
    }

    private bool IsSupportedLoca() {
        return Serviceable.TextsService.IsUserCultureSupported();
    }

    /// <summary>
    /// Locks are per principal; release with the same object that locked.
    /// </summary>
    public void LockInput(object        principal) { this.inputLock.Lock(principal); }

    public void ReleaseInput(object principal) { this.inputLock.Release(principal); }

    public void SwitchInput(object  principal,
                            bool    shouldLock) {
        this.inputLock.SwitchLock(principal, shouldLock);
    }

    public bool HasLock(object principal) { return this.inputLock.HasLock(principal); }

    public bool IsLocked() { return this.inputLock.IsLocked(); }

    private void ResetLock() {
        // New instances replace the old ones, so holders from the previous scene no longer count.
        this.inputLock = new Lockable();
        this.cancelInput = new Lockable();
    }

    public void LockCancel(object owner) { this.cancelInput.Lock(owner); }

    public void ReleaseCancel(object owner) { this.cancelInput.Release(owner); }

    public bool IsCancelLocked() { return this.cancelInput.IsLocked(); }

    public override void OnDestroy() { this.Config.Disable(); }

    private void UpdateButtons() {
        // The UI hit test runs once per frame and is shared by all three buttons.
        bool isOverUi = this.IsOverUI();
        foreach (InputService.MouseButtonState mouseButton in this.mouseButtons)
            this.UpdateButton(mouseButton, isOverUi);
    }

    private void UpdateButton(InputService.MouseButtonState state,
                              bool                          isOverUI) {
        bool mouseButtonDownRaw = this.GetMouseButtonDownRaw(state.index);
        bool mouseButtonUpRaw = this.GetMouseButtonUpRaw(state.index);
        float unscaledTime = this.GetUnscaledTime();
        // A press that starts over UI is ignored: isDown stays false, so its release gives no
        // click or up frame.
        if (!state.isDown & mouseButtonDownRaw && !isOverUI) {
            state.isDown = true;
            state.isDownFrame = true;
            state.lastDownTime = unscaledTime;
            state.lastDownPos = this.MousePosition;
        }
        // Dragging latches: once past the threshold it stays set until release, even if the
        // pointer moves back.
        if (state.isDown && this.IsDrag(state))
            state.isDragging = true;
        if (state.isDown & mouseButtonUpRaw) {
            // A release counts as a click only if no drag was latched. Next frame the else branch
            // clears isClickFrame, so a click lasts one frame.
            state.isClickFrame = !state.isDragging;
            state.isUpFrame = true;
            state.isDown = false;
            state.isDragging = false;
            state.lastUpTime = unscaledTime;
        } else
            state.isClickFrame = false;
        // The frame flags are cleared once their raw edge has passed, so each stays true for one
        // frame only.
        if (!mouseButtonDownRaw)
            state.isDownFrame = false;
        if (!mouseButtonUpRaw)
            state.isUpFrame = false;
    }

    private ButtonControl GetMouseButtonControlFor(int index) {
        // On handheld the UI action's active control is preferred, falling back to the mouse when
        // the action has none.
        return !Serviceable.IsHandheld
                   ? this.GetGeneralMouseButtonControl(index)
                   : this.GetActionBasedMouseButtonControlFor(index) ??
                     this.GetGeneralMouseButtonControl(index);
    }

    private ButtonControl GetActionBasedMouseButtonControlFor(int index)
    {
        switch (index) {
            case 1: return this.Config.UI.RightClick.activeControl as ButtonControl;
            case 2: return this.Config.UI.MiddleClick.activeControl as ButtonControl;
            default: return this.Config.UI.Click.activeControl as ButtonControl;
        }
    }

    private ButtonControl GetGeneralMouseButtonControl(int index) {
        switch (index) {
            case 1: return this.GetCurrentMouse().rightButton;
            case 2: return this.GetCurrentMouse().middleButton;
            default: return this.GetCurrentMouse().leftButton;
        }
    }

    public bool GetMouseButtonDown(int button) {
        // This reports the release edge, not the press edge, and is blocked by the input lock.
        return !this.IsLocked() && this.GetMouseButtonControlFor(button).wasReleasedThisFrame;
    }

    public bool GetMouseButtonRaw(int index) {
        return this.GetMouseButtonControlFor(index).isPressed;
    }

    public bool GetMouseButtonDownRaw(int index) {
        return this.GetMouseButtonControlFor(index).wasPressedThisFrame;
    }

    public bool GetMouseButtonUpRaw(int index) {
        return this.GetMouseButtonControlFor(index).wasReleasedThisFrame;
    }

    private bool IsDrag(InputService.MouseButtonState state) {
        // Only buttons bound in prefs to pick, camera movement or camera rotation can drag; any
        // other button always clicks on release.
        return this.IsAnyDragBindedTo(state) &&
               Vector2.Distance(this.MousePosition, state.lastDownPos) >
                   this.CalculateMinDistanceToDrag();
    }

    private bool IsAnyDragBindedTo(InputService.MouseButtonState state) {
        return Serviceable.ClientPrefsService.PickMouseButton.Value == state.index ||
               Serviceable.ClientPrefsService.CameraMovementMouseButton.Value ==
                   state.index || Serviceable.ClientPrefsService
                                      .CameraRotationMouseButton.Value ==
                                  state.index;
    }

    private float CalculateMinDistanceToDrag() {
        // Screen.dpi is 0 when unknown, and then 20 px is used. Otherwise the value scales with
        // dpi over 160 but never drops below 20. Example: 320 dpi gives 40 px, and 96 dpi gives
        // 12, raised to 20.
        return Mathf.Approximately(Screen.dpi, 0.0f)
                   ? defaultPixelDragThreshold
                   : Mathf.Max(defaultPixelDragThreshold, Screen.dpi * defaultPixelDragThreshold / 160f);
    }

    public bool IsWorldClicked() {
        return this.IsWorldClicked(Serviceable.ClientPrefsService.PickMouseButton.Value);
    }

    public bool IsWorldClicked(int button) {
        return this.IsValidBind(button) && this.GetMouseButtonState(button).isClickFrame;
    }

    public bool IsWorldMouse() {
        return this.IsWorldMouse(Serviceable.ClientPrefsService.PickMouseButton.Value);
    }

    public bool IsWorldMouse(int button) {
        return this.IsValidBind(button) && this.GetMouseButtonState(button).isDown;
    }

    public bool IsWorldMouseDown(int button) {
        return this.IsValidBind(button) && this.GetMouseButtonState(button).isDownFrame;
    }

    public bool IsWorldMouseUp(int button) {
        return this.IsValidBind(button) && this.GetMouseButtonState(button).isUpFrame;
    }

    public bool IsWorldDragging(int button) {
        return this.IsValidBind(button) && this.GetMouseButtonState(button).isDragging;
    }

    private InputService.MouseButtonState GetMouseButtonState(int button) {
        return this.mouseButtons[button];
    }

    /// <summary>
    /// Every world query checks this before indexing mouseButtons, because button numbers come from
    /// client prefs.
    /// </summary>
    private bool IsValidBind(int button) {
        return ListShuffler.HasIndex<InputService.MouseButtonState>(this.mouseButtons, button);
    }

    private float GetUnscaledTime() { return Time.unscaledTime; }

    public void ResetInputDevices() {
        // The device count is logged before any reset.
        Log.Info($"[INPUT] Reset {InputSystem.devices.Count} devices");
        foreach (InputDevice device in InputSystem.devices)
            InputSystem.ResetDevice(device, false);
    }

    public string GetLMBText() {
        // Keyboard and mouse get the localized button name; gamepad gets the binding of the
        // matching virtual mouse action.
        return !this.IsGamepad.Value ? this.GetText(Texts.MainInputTexts.LMB)
                                     : this.GetBindingsName(this.Config.UI.VirtualLMB);
    }

    public string GetRMBText() {
        return !this.IsGamepad.Value ? this.GetText(Texts.MainInputTexts.RMB)
                                     : this.GetBindingsName(this.Config.UI.VirtualRMB);
    }

    public string GetMMBText() {
        return !this.IsGamepad.Value ? this.GetText(Texts.MainInputTexts.MMB)
                                     : this.GetBindingsName(this.Config.UI.VirtualMMB);
    }

    public string GetControlDisplayString(KeybindType keybind) {
        // Reset-recipes and removal use the optional form, which is null on gamepad. Any other
        // value not listed throws.
        switch (keybind) {
            case KeybindType.InputModifierMore:
                return this.GetControlDisplayString(Serviceable.InputConfig
                                                        .InputModifierMore);
            case KeybindType.InputModifierAlternative:
                return this.GetControlDisplayString(Serviceable.InputConfig
                                                        .InputModifierAlternative);
            case KeybindType.ResetRecipesPopup:
                return this.GetOptionalControlDisplayString(Serviceable.InputConfig
                                                                .ResetRecipesPopup);
            case KeybindType.RemovalButton:
                return this.GetOptionalControlDisplayString(Serviceable.InputConfig
                                                                .RemovalButton);
            case KeybindType.LMB: return this.GetLMBText();
            case KeybindType.RMB: return this.GetRMBText();
            case KeybindType.MMB: return this.GetMMBText();
            case KeybindType.Cancel:
                return this.GetControlDisplayString(Serviceable.InputConfig.Cancel);
            case KeybindType.Pause:
                return this.GetControlDisplayString(Serviceable.InputConfig.Pause);
            default: throw new NotImplementedException(keybind.ToString());
        }
    }

    private bool HasAnyMouse() {
        return this.VirtualMouse.Value != null || Mouse.current != null;
    }

    private UnityEngine.InputSystem.Mouse GetCurrentMouse() {
        // The virtual mouse, when set, takes precedence over the hardware mouse.
        return this.VirtualMouse.Value == null
                   ? Mouse.current
                   : this.VirtualMouse.Value.virtualMouse;
    }

    /// <summary>
    /// Edge and drag state for one mouse button; UpdateButton rewrites it every frame.
    /// </summary>
    private class MouseButtonState {
        public readonly int index;
        public float lastDownTime;
        public float lastUpTime;
        public bool isClickFrame;
        public bool isDownFrame;
        public bool isUpFrame;
        public bool isDown;
        public bool isDragging;
        public bool wasDownOnUI;
        public Vector2 lastDownPos;

        public MouseButtonState(int index) { this.index = index; }
    }
}
}
