/*
 * Move button on the building panel. A click or the move shortcut starts moving the building, but
 * only if the move can be afforded. Otherwise a failure sound plays. The button is
 * non-interactable while building-moving mode is on. Its icon and tooltip show whether moving
 * costs anything and whether it can be paid.
 */
using System;
using Rendania.View.HUD;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
  public class BuildingMoveButton : GameMB {
    [SerializeField] Button button;
    [SerializeField] Image icon;
    [SerializeField] SimpleTooltipRemoteTrigger trigger;
    [Header("Manual Settings")]
    [SerializeField] Sprite freeIcon;
    [SerializeField] Sprite defaultIcon;

    Building building;
    Action startCallback;

    void Start() {
      StartButtons();
      StartTriggers();
      PrepareForMode();
    }

    private void StartTriggers() {
      trigger.SetUp(GetMoveButtonDesc);
    }

    private void StartButtons() {
      button.AddCallback(MoveBuilding);
    }

    private void PrepareForMode() {
      // Blocks both clicks and the shortcut while moving mode is active, because
      // WasMoveShortcutClicked checks interactable.
      GameMB.ModeService.BuildingMovingMode.WhenActive(this).Subscribe(AdjustToMovingMode).AddTo(this);
    }

    void AdjustToMovingMode(bool isOn) {
      button.interactable = !isOn;
    }

    public void SetUp(Building building, Action startCallback = null) {
      this.building = building;
      this.startCallback = startCallback;
      AdjustIcon();
      // Applies the current mode value at once rather than waiting for the next emission.
      AdjustToMovingMode(GameMB.ModeService.BuildingMovingMode.Value);
      // The whole button is hidden for buildings that cannot be moved.
      SetActive(GameMB.ConstructionService.CanBeMoved(building));
    }

    private void AdjustIcon() {
      icon.sprite = GameMB.ConstructionService.HasMovingCost(building) ? defaultIcon : freeIcon;
    }

    void Update() {
      if (WasMoveShortcutClicked()) {
        MoveBuilding();
      }
      // Refreshed every frame so the icon follows any change to the moving cost.
      AdjustIcon();
    }

    bool WasMoveShortcutClicked() {
      return button.interactable && MB.InputService.WasTriggered(MB.InputConfig.MoveBuilding);
    }

    void MoveBuilding() {
      // When the move cannot be afforded, the start callback is not invoked and no mover is
      // created.
      if (!GameMB.ConstructionService.CanAffordMove(building)) {
        PlayFailedClickSound();
        return;
      }
      // The caller's callback runs before the mover starts.
      startCallback?.Invoke();
      PlayRegularClickSound();
      new BuildingMover().MoveBuilding(building);
    }

    /// <summary>
    /// The tooltip is the shortcut's display string, then a space, then the cost-dependent
    /// description.
    /// </summary>
    string GetMoveButtonDesc() => MB.InputService.GetOptionalControlDisplayString(MB.InputConfig.MoveBuilding) + " " + GetMovingButtonDescSufix();

    /// <summary>
    /// Checked in order: free to move, then cannot afford (with the cost as icons), then the
    /// regular cost description.
    /// </summary>
    string GetMovingButtonDescSufix() {
      if (!HasMovingCost()) {
        return GetText("GameUI_BuildingPreview_FreeToMoveDesc");
      }
      if (CantAffordToMove()) {
        return GetText("GameUI_BuildingPanel_MoveButton_Tooltip_CantAfford_Desc", building.BuildingModel.movingCost.ToIconString());
      }
      return GetText("GameUI_BuildingPanel_MoveButton_Tooltip_Desc", building.BuildingModel.movingCost.ToIconString());
    }

    bool CantAffordToMove() => HasMovingCost() && !GameMB.ConstructionService.CanAffordMove(building);

    bool HasMovingCost() => GameMB.ConstructionService.HasMovingCost(building);

    void EditorSetUp() {
      this.EnsureComponent(button, out button);
      this.EnsureComponent(trigger, out trigger);
      this.EnsureComponent(icon, out icon, "Icon");
    }
  }
}
