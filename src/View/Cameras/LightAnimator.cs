/*
 * Tweens the directional light's intensity and shadow strength to the fire-mode values when the
 * fire-mode stream emits true, and back to the values captured at Start when it emits false. Each
 * tween lasts 1 / changeSpeed seconds, so a speed of 2 gives 0.5 s.
 */
using DG.Tweening;
using UnityEngine;
using UniRx;

#nullable enable
namespace Rendania.View.Cameras {
  public class LightAnimator : GameMB {

    [SerializeField] Light dirLight = default!;
    [SerializeField] float fireModeIntensity;
    [SerializeField] float fireModeShadowsStrenght;

    [SerializeField] float changeSpeed = 1f;
    [SerializeField] Ease changeEase = Ease.Linear;

    float initialIntensity;
    float initialShadows;

    void Start() {
      // These are read before subscribing because OnFireModeEnd restores them.
      initialIntensity = dirLight.intensity;
      initialShadows = dirLight.shadowStrength;
      Subscribe();
    }

    void Subscribe() {
      ModeService.FireMode
        .Where(isOn => isOn)
        .Subscribe(OnFireModeStart)
        .AddTo(this);

      ModeService.FireMode
        .Where(isOn => !isOn)
        .Subscribe(OnFireModeEnd)
        .AddTo(this);
    }

    void OnFireModeStart() {
      dirLight.DOIntensity(fireModeIntensity, 1f / changeSpeed);
      dirLight.DOShadowStrength(fireModeShadowsStrenght, 1f / changeSpeed);
    }

    void OnFireModeEnd() {
      dirLight.DOIntensity(initialIntensity, 1f / changeSpeed)
        .SetEase(changeEase);

      dirLight.DOShadowStrength(initialShadows, 1f / changeSpeed)
        .SetEase(changeEase);
    }

    void EditorSetUp() {
      this.EnsureComponent(dirLight, out dirLight);
    }

  }
}
