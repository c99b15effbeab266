/*
 * Once the game is ready, this parents itself under the main camera and fires an animator trigger
 * named after the current season, then again on every season change. It also switches the
 * MotionBlur effect in each assigned volume to follow the motion blur preference.
 */
using Rendania.Model;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UniRx;

#nullable enable
namespace Rendania.View.Cameras {
  public class PostProcessesAnimator : GameMB {

    [SerializeField] Animator animator = default!;
    [SerializeField] Volume[] volumes = default!;

    void Start() {
      CallWhenGameReady(SetUp);
    }

    void SetUp() {
      AttachToCamera();
      AnimateSeason(CalendarService.Season);
      CalendarService.OnSeasonChanged
        .Subscribe(AnimateSeason)
        .AddTo(this);

      PrepareForOptions();
    }

    void PrepareForOptions() {
      MB.ClientPrefsService.MotionBlur
        .Subscribe(AdjustMotionBlur)
        .AddTo(this);
    }

    void AttachToCamera() {
      // Passing false keeps the local offset, so the object keeps its own position relative to the
      // camera.
      transform.SetParent(GameController.MainCamera.transform, false);
    }

    void AnimateSeason(Season season) {
      // The trigger uses the enum member name, so the animator needs one trigger per season.
      animator.SetTrigger(season.ToString());
    }

    void AdjustMotionBlur(bool isOn) {
      AdjustEffect<MotionBlur>(isOn);
    }

    void AdjustEffect<T>(bool active) where T : VolumeComponent {
      foreach (var volume in volumes) {
        // A profile without a T component leaves effect null, and that volume is skipped.
        volume.profile.TryGet(out T? effect);
        if (effect != null) {
          effect.active = active;
        }
      }
    }

    void EditorSetUp() {
      this.EnsureArray(volumes, out volumes);
    }

  }
}
