/*
 * Pans and zooms the world map camera rig. Each frame it gathers keyboard, screen-edge and
 * mouse-drag input, smooths this object's position toward a target, and clamps it to the span of
 * the map's fields. It then smooths the child camera's local z within zoomLimit. Bounds are
 * recomputed at setup, after map loads and when a cycle ends. ZoomIn and ZoomOut work as a pair:
 * ZoomIn stores the rig position and camera depth and locks movement and zoom, and ZoomOut tweens
 * back and releases both locks.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania;
using Rendania.WorldMap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UniRx;

#nullable enable
namespace Rendania.View.Cameras {
  public class WorldCameraController : WorldMB {

    [Header("Debug options")]
    public bool debugFlying = false;
    public bool controllerSupport = false;

    [Header("Bounds")]
    [SerializeField] Rect bounds;

    [Header("Movement Settings")]
    [SerializeField] float movementSmoothTime = 1f;
    [SerializeField] float movementSmoothDownTime = 1f;
    [SerializeField] float movementDragSmoothTime = 0.1f;
    [SerializeField] float movementDragSmoothDownTime = 0.2f;
    [SerializeField] float movementMaxVelocity = 80;
    [SerializeField] float movementSeed = 80;
    [SerializeField] float shiftSpeedFactor = 2f;

    [Header("Zoom Settings")]
    [SerializeField] float zoomSmoothTime = 1f;
    [SerializeField] float zoomSmoothDownTime = 1f;
    [SerializeField] float zoomMaxVelocity = 80;
    [SerializeField] float zoomSeed = 80;
    /// <summary>
    /// x is the farthest camera local z and y the nearest; Clamp and the zoomFactor formula both
    /// expect x below y.
    /// </summary>
    [SerializeField] Vector2 zoomLimit = new(-20, -8);

    public float debugFlyingRotationSpeed = 10;
    public float stickRotationSpeed = 1.0f;
    public float controllerSensitivity = 1.0f;
    public float ScreenEdgeBorderThickness = 5;

    //------  Preview ------
    [Header("Preview")]
    public Vector3 movementVelocity;
    public Vector3 zoomVelocity;
    /// <summary>
    /// This is 0 at zoomLimit.x and 1 at zoomLimit.y.
    /// </summary>
    public float zoomFactor = 0;

    // Public
    public ILockable MovementLock { get; } = new Lockable();
    public ILockable ZoomLock { get; } = new Lockable();

    // Lockable
    public Transform? target;

    // Privates
    public Camera Camera => WorldController.MainCamera;
    Vector3 movementInput;
    Vector3 lastZoomMainPos;
    float lastZoomCameraZPos;
    float initialCameraZPos;

    // Input caching in Update function.
    Vector3 dragOrigin;
    Vector2 mousePosition;

    [Header("Field Zoom")]
    [SerializeField] float zoomSpeed = 1;
    [SerializeField] float zoomOutSpeed = 1;
    [SerializeField] Ease zoomEase = Ease.OutBack;
    [SerializeField] Ease zoomOutEase = Ease.InBack;

    void Start() {
      CachePosition();
      CallWhenMapReady(SetUp);
    }

    void CachePosition() {
      // Read in Start, before any Update has zoomed the camera; ZoomIn tweens back to this depth.
      initialCameraZPos = Camera.transform.localPosition.z;
    }

    void SetUp() {
      SetUpBounds();
      PrepareForEvents();
      // Also called directly, so the bounds are computed now rather than only on a later load.
      RecalculateBounds();
    }

    void SetUpBounds() {
      WorldMapService.AddLoadingCallback(RecalculateBounds);
    }

    void PrepareForEvents() {
      WorldBlackboardService.OnCycleEndPhase
        .Where(phase => phase == CycleEndPhase.CycleEnded)
        .Subscribe(_ => RecalculateBounds())
        .AddTo(this);
    }

    void Update() {
      // The mouse position is cached before the focus check so it stays current even on frames
      // that skip input.
      ReadMousePositon();

      if (!Application.isFocused) {
        return;
      }

      // With a gamepad and an open popup, the camera neither moves nor zooms.
      if (MB.IsGamepad && MB.PopupsService.AnyPopupActive()) {
        return;
      }

      if (Debug.isDebugBuild || Application.isEditor) {
        if (MB.InputService.GetKey(Key.F1)) {
          MovementLock.SwitchLock(this, !MovementLock.IsLocked());
        }
      }

      UpdateMovement();
      ManageZoom();
    }

    void ReadMousePositon() {
      mousePosition = MB.InputService.MousePosition;
    }

    void RecalculateBounds() {
      // Each axis scans every field; for example, fields at x = -10, 4 and 30 give bounds.x -10
      // and bounds.width 30.
      bounds.x = WorldMapService.FieldsMap.Values.MinBy(f => f.transform.position.x).transform.position.x;
      bounds.y = WorldMapService.FieldsMap.Values.MinBy(f => f.transform.position.y).transform.position.y;
      bounds.width = WorldMapService.FieldsMap.Values.MaxBy(f => f.transform.position.x).transform.position.x;
      bounds.height = WorldMapService.FieldsMap.Values.MaxBy(f => f.transform.position.y).transform.position.y;
    }

    void KeepInBounds() {
      transform.position = new Vector3(
        Mathf.Clamp(
          transform.position.x,
          bounds.x,
          bounds.width
        ),
        Mathf.Clamp(
          transform.position.y,
          bounds.y,
          bounds.height
        ),
        transform.position.z
      );
    }

    void UpdateMovement() {
      if (MovementLock.IsLocked()) {
        return;
      }
      // Reset each frame so only this frame's keys and screen edges count.
      movementInput = Vector3.zero;
      ReadKeysMovement();
      // Normalizing keeps diagonal panning as fast as straight panning; a zero vector stays zero.
      movementInput.Normalize();
      // KeysInputDetected picks keyboard sensitivity when movement keys or the camera mouse button
      // are held, and mouse sensitivity otherwise, as with edge scrolling.
      Move(transform, GetMovementFactor(KeysInputDetected()));
      // Drag runs after key movement and shares movementVelocity. Clamping comes last so neither
      // kind of movement can leave the bounds.
      UpdateDragMovement();
      KeepInBounds();
    }

    void UpdateDragMovement() {
      if (MB.InputService.IsWorldMouseDown(MB.ClientPrefsService.CameraMovementMouseButton.Value)) {
        // The world pointer position at the press becomes the anchor; while dragging, the offset
        // from the anchor to the current pointer moves the rig.
        dragOrigin = WorldInputService.PointerPosition.Value;
      }

      if (MB.InputService.IsWorldDragging(MB.ClientPrefsService.CameraMovementMouseButton.Value)) {
        ReadDragMovement();
        return;
      }
    }

    void ReadDragMovement() {
      Vector3 movementVector = transform.TransformDirection(dragOrigin - WorldInputService.PointerPosition.Value);
      Vector3 targetPos = transform.position + movementVector;

      // Above a small offset the quick drag time is used; otherwise the slower settle time lets
      // the remaining velocity fade.
      float smoothTime = movementVector.magnitude > 0.01f ? movementDragSmoothTime : movementDragSmoothDownTime;
      transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref movementVelocity, smoothTime, movementMaxVelocity, Time.unscaledDeltaTime);
    }

    float GetMovementFactor(bool keyboard) {
      float factor = keyboard ? MB.ClientPrefsService.CameraKeyboardSensitivity.Value : MB.ClientPrefsService.CameraMouseSensitivity.Value;

      if (MB.InputService.IsTriggering(MB.InputConfig.CameraSprint)) {
        // For example, sensitivity 1.5 with shiftSpeedFactor 2 gives 3, which scales both the
        // target distance and the speed cap in Move.
        factor *= shiftSpeedFactor;
      }
      return factor;
    }

    void Move(Transform rotationAnchor, float factor) {
      Vector3 movementVector = rotationAnchor.TransformDirection(movementInput);
      // The target is movementSeed * factor units along the rotated input. Unscaled delta time
      // keeps panning working when the time scale is zero.
      Vector3 targetPos = transform.position + movementVector * movementSeed * factor;

      float smoothTime = movementVector.magnitude > 0.01f ? movementSmoothTime : movementSmoothDownTime;
      transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref movementVelocity, smoothTime, movementMaxVelocity * factor, Time.unscaledDeltaTime);
    }

    bool KeysInputDetected() 
      => MB.InputService.IsWorldMouse(MB.ClientPrefsService.CameraMovementMouseButton.Value)
        || MB.InputService.IsTriggering(MB.InputConfig.CameraForward)
        || MB.InputService.IsTriggering(MB.InputConfig.CameraBackward)
        || MB.InputService.IsTriggering(MB.InputConfig.CameraLeft)
        || MB.InputService.IsTriggering(MB.InputConfig.CameraRight);

    void ReadKeysMovement() {
      Vector2 pos = mousePosition;
      int width = Screen.width;
      int height = Screen.height;

      // A pointer outside the window also blocks key movement, not only edge scrolling.
      if (!IsInFocus(pos, width, height)) {
        return;
      }

      if (MB.InputService.IsTriggering(MB.InputConfig.CameraForward)
        || (EdgeScrollingEnabled() && pos.y >= height - ScreenEdgeBorderThickness)) {
        movementInput += Vector3.up * Time.unscaledDeltaTime;
      }

      if (MB.InputService.IsTriggering(MB.InputConfig.CameraBackward)
        || (EdgeScrollingEnabled() && pos.y <= ScreenEdgeBorderThickness)) {
        movementInput -= Vector3.up * Time.unscaledDeltaTime;
      }

      if (MB.InputService.IsTriggering(MB.InputConfig.CameraLeft)
        || (EdgeScrollingEnabled() && pos.x <= ScreenEdgeBorderThickness)) {
        movementInput += Vector3.left * Time.unscaledDeltaTime;
      }

      if (MB.InputService.IsTriggering(MB.InputConfig.CameraRight)
        || (EdgeScrollingEnabled() && pos.x >= width - ScreenEdgeBorderThickness)) {
        movementInput += Vector3.right * Time.unscaledDeltaTime;
      }
    }

    bool IsInFocus(Vector3 pos, int width, int height) => Application.isFocused && pos.x >= 0 && pos.y >= 0 && pos.x < width && pos.y < height;

    void ManageZoom() {
      if (ZoomLock.IsLocked()) {
        return;
      }
      float change = GetZoomInput();
      if (MB.ClientPrefsService.CameraZoomInversion.Value) {
        // Inversion flips the sign before smoothing, so the same wheel motion moves the camera the
        // opposite way.
        change *= -1;
      }
      ChangeZoom(change);
    }

    float GetZoomInput() {
      if (MB.InputService.IsGamepad.Value) {
        return GetGamepadZoomInput();
      }
      // Scrolling over UI returns 0, so scrolling a panel does not zoom.
      return EventSystem.current.IsPointerOverGameObject() ? 0 : MB.InputService.GetMouseScrollDelta();
    }

    float GetGamepadZoomInput() {
      if (MB.InputService.IsTriggering(MB.InputService.Config.UI.VirtualZoomIn)) {
        return 1;
      }
      if (MB.InputService.IsTriggering(MB.InputService.Config.UI.VirtualZoomOut)) {
        return -1;
      }
      return 0;
    }

    void ChangeZoom(float change) {
      // zoomVelocity carries over between frames. With no input the target equals the current
      // depth, and the slower down time lets the leftover velocity fade.
      float smoothTime = Mathf.Abs(change) > 0.01f ? zoomSmoothTime : zoomSmoothDownTime;
      // For example, change 0.1 with zoomSeed 80 aims 8 units along local z from the current
      // depth.
      float currZoom = Camera.transform.localPosition.z + change * zoomSeed;
      float zoom = Vector3.SmoothDamp(Camera.transform.localPosition, new Vector3(0, 0, currZoom), ref zoomVelocity, smoothTime, zoomMaxVelocity, Time.unscaledDeltaTime).z;
      zoom = Mathf.Clamp(zoom, zoomLimit.x, zoomLimit.y);

      Camera.transform.localPosition = new Vector3(Camera.transform.localPosition.x, Camera.transform.localPosition.y, zoom);
      // With limits (-20, -8), a depth of -14 gives (-14 + 20) / 12 = 0.5.
      zoomFactor = (zoom - zoomLimit.x) / (zoomLimit.y - zoomLimit.x);
    }

    public void ForceSetZoom(float factor) {
      // Clearing the velocity stops leftover smoothing from pulling the camera away. zoomFactor is
      // recomputed on the next unlocked ManageZoom call.
      zoomVelocity = Vector3.zero;
      // This is the inverse of the zoomFactor formula: factor 0.5 with limits (-20, -8) gives -14.
      Camera.transform.localPosition = new Vector3(Camera.transform.localPosition.x, Camera.transform.localPosition.y, Mathf.Lerp(zoomLimit.x, zoomLimit.y, factor));
    }

    public async UniTask ZoomIn(Vector3 pos) {
      // Saved so ZoomOut can return the rig and camera to where they were.
      lastZoomMainPos = transform.position;
      lastZoomCameraZPos = Camera.transform.localPosition.z;

      // Locking before the tweens keeps Update's movement and zoom from competing with them until
      // ZoomOut releases the locks.
      Lock();
      Camera.transform.DOLocalMove(new Vector3(Camera.transform.localPosition.x, Camera.transform.localPosition.y, initialCameraZPos), 1f / zoomSpeed)
        .SetEase(zoomEase);
      await transform.DOMove(pos, 1f / zoomSpeed)
        .SetEase(zoomEase)
        .AsyncWaitForCompletion()
        .AsUniTask();
    }

    public async UniTask ZoomOut() {
      Camera.transform.DOLocalMove(new Vector3(Camera.transform.localPosition.x, Camera.transform.localPosition.y, lastZoomCameraZPos), 1f / zoomOutSpeed)
        .SetEase(zoomOutEase);
      // The locks are released only when the move tween completes; the camera depth tween runs
      // alongside with the same duration but is not awaited.
      await transform.DOMove(lastZoomMainPos, 1f / zoomOutSpeed)
        .SetEase(zoomOutEase)
        .OnComplete(Release)
        .AsyncWaitForCompletion()
        .AsUniTask();
    }

    void Lock() {
      MovementLock.Lock(this);
      ZoomLock.Lock(this);
    }

    void Release() {
      MovementLock.Release(this);
      ZoomLock.Release(this);
    }

    public async UniTask MoveTo(Vector3 target, Ease ease, float duration) {
      // The wait ends early if this object is destroyed. Unlike ZoomIn, this does not lock
      // movement or zoom.
      await transform.DOMove(target, duration)
        .SetEase(ease)
        .AsyncWaitForCompletion()
        .AsUniTask()
        .AttachExternalCancellation(GetDestroyToken());
    }

    /// <summary>
    /// Edge scrolling is off with a gamepad even when the preference enables it.
    /// </summary>
    bool EdgeScrollingEnabled() => MB.ClientPrefsService.CameraEdgeScrolling.Value && !MB.InputService.IsGamepad.Value;

  }
}
