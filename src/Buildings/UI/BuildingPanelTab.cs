/*
 * One tab of the building panel. Pick and Unpick animate the content height with DOTween and
 * unlock or lock the listed ActivationLocks. A click only hands the tab to the callback given in
 * SetUp, so the owner decides which tab to pick.
 */
using System;
using DG.Tweening;
using Rendania.View;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
  public class BuildingPanelTab : GameMB {
    [SerializeField] RectTransform content;
    [SerializeField] Button button;
    [Header("Manual Refs")]
    [SerializeField] ActivationLock[] toEnable;
    [Header("Anim Settings")]
    [SerializeField] float pickedHeight;
    [SerializeField] float unpickedHeight;
    [SerializeField] float animDuration = 1;
    [SerializeField] Ease easing = Ease.OutBack;

    Action<BuildingPanelTab> callback;

    void Start() {
      button.AddCallback(OnClick);
    }

    public void SetUp(Action<BuildingPanelTab> callback) {
      this.callback = callback;
      // SetUp locks the content but does not animate the height, so the tab starts at whatever
      // height it has.
      SwitchContent(false);
      SetActive(true);
    }

    public void Pick() {
      content.DOSizeDelta(new Vector2(content.sizeDelta.x, pickedHeight), animDuration).SetEase(easing);
      SwitchContent(true);
    }

    public void Unpick() {
      content.DOSizeDelta(new Vector2(content.sizeDelta.x, unpickedHeight), animDuration).SetEase(easing);
      SwitchContent(false);
    }

    void SwitchContent(bool isPicked) {
      foreach (var activation in toEnable) {
        // Every listed lock is engaged while unpicked and released while picked, keyed by this
        // tab.
        activation.SwitchLock(this, !isPicked);
      }
    }

    void OnClick() {
      // SetUp must run before any click or ForceClick, because the callback is invoked without a
      // null check.
      callback.Invoke(this);
    }

    public void ForceClick() => OnClick();

    void EditorSetUp() {
      this.EnsureComponent(content, out content, "Content");
      this.EnsureComponent(button, out button);
    }
  }
}
