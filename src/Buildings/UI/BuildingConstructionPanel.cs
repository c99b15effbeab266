/*
 * Shows construction progress for a building that is not finished: cost slots with delivered
 * amounts, a priority panel and a progress bar. SetUp and Update both check the finished flag
 * first, and they lock the panel through its ActivationLock once construction is done. While
 * construction is unfinished, Update rebuilds the slots and the bar every frame from the building
 * state.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
  public class BuildingConstructionPanel : GameMB {
    [SerializeField] ActivationLock activation;
    [SerializeField] TMP_Text progressText;
    [SerializeField] Slider progressBar;
    [SerializeField] ConstructionPriorityPanel priorityPanel;
    [SerializeField] System.Collections.Generic.List<RangeGoodSlot> ingredientsSlots;

    Building building;

    GoodsCollection DeliveredGoods => building.BuildingState.deliveredGoods;

    public void SetUp(Building building) {
      this.building = building;
      if (IsConstructionFinished()) {
        // A finished building returns early, so the slots, the priority and the activation release
        // are never set up.
        Hide();
        return;
      }
      SetUpSlots();
      SetUpPriority();
      SetActivation();
    }

    private void SetActivation() {
      // Release and Lock are both keyed by this panel, so the panel only undoes its own lock.
      activation.Release(this);
    }

    void SetUpPriority() {
      priorityPanel.SetUp(building);
    }

    protected virtual void Update() {
      if (IsConstructionFinished()) {
        Hide();
        return;
      }
      SetUpSlots();
      UpdateProgressBar();
    }

    void SetUpSlots() {
      int i = 0;
      foreach (var ingredient in GameMB.ConstructionService.GetConstructionCostFor(building.BuildingModel)) {
        // Each slot pairs the delivered amount of a cost good with the required amount. For
        // example, 3 delivered out of 10 required.
        this.GetOrCreate(ingredientsSlots, i++).SetUp(new Good(ingredient.name, DeliveredGoods.GetAmount(ingredient.name)), ingredient.amount);
      }
      this.HideRest(ingredientsSlots, i);
    }

    private void UpdateProgressBar() {
      progressBar.value = building.BuildingState.buildingProgress;
      // Progress is a fraction. For example, 0.427 times 100 is 42.7, floored to 42, then clamped
      // to 0–100 before formatting.
      progressText.text = MB.TextsService.GetPercentage(Mathf.Clamp(Mathf.FloorToInt(building.BuildingState.buildingProgress * 100), 0, 100), false);
    }

    private bool IsConstructionFinished() {
      return building.BuildingState.finished;
    }

    private void Hide() {
      activation.Lock(this);
    }

    protected virtual void EditorSetUp() {
      this.EnsureComponent(progressBar, out progressBar, "ConstructionProgressBar");
      this.EnsureComponent(progressText, out progressText, "ConstructionProgressBar/ProgressText");
      this.EnsureComponent(priorityPanel, out priorityPanel, "PriorityPanel");
      this.EnsureComponent(activation, out activation);
      this.EnsureArray(ingredientsSlots, out ingredientsSlots);
    }
  }
}
