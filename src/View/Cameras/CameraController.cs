using UniRx;
using UnityEngine;

#nullable enable
namespace Rendania.View.Cameras {
  /// <summary>
  /// The game scene's camera: the scroll wheel, when it is not over the UI, moves it nearer or farther within
  /// the zoom limit; the zoom factor is how far it is from the farthest (0) to the nearest (1). Its rig follows
  /// what a panel asks it to, until the panel lets it go or it is gone
  /// </summary>
  public class CameraController : GameMB {
    [SerializeField] Vector2 zoomLimit = new Vector2(-20f, -8f);
    [SerializeField] float zoomSpeed = 2f;

    public float zoomFactor;

    Transform? followed;

    void Start() {
      GameBlackboardService.OnFocusTransformRequested.Subscribe(target => followed = target).AddTo(this);
      GameBlackboardService.OnFocusTransformReleased.Where(target => target == followed).Subscribe(_ => followed = null).AddTo(this);
    }

    void Update() {
      if (InputService.IsOverUI())
        return;

      var position = transform.localPosition;
      position.z = Mathf.Clamp(position.z + InputService.GetMouseScrollDelta() * zoomSpeed, zoomLimit.x, zoomLimit.y);
      transform.localPosition = position;
      zoomFactor = (position.z - zoomLimit.x) / (zoomLimit.y - zoomLimit.x);
    }

    void LateUpdate() {
      if (followed != null)
        transform.parent.position = followed.position;
    }
  }
}
