/*
 * Abstract base for the building preview panel. SetUpBuilding sets the shared currentBuilding and
 * configures every sub-panel, button, sound and event from it. Update then keeps the workers panel
 * visibility, the panel height, the subclass's OnUpdate and the keyboard input in step each frame.
 * Hide undoes the setup: it ends the removal watch, fires the close event, clears the pick and
 * sets currentBuilding to null. Subclasses supply OnUpdate and may replace the background sound.
 */
using System;
using UniRx;
using DG.Tweening;
using Rendania.Model;
using Rendania.Model.Sound;
using Rendania.Services;
using Rendania.View;
using Rendania.View.HUD;
using Rendania.View.UI;
using Rendania.WorldMap;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI {
  public abstract class BuildingPanel : PreviewPanel {
    [SerializeField] TMP_Text nameText;
    [SerializeField] TMP_Text descText;
    [SerializeField] TMP_Text amountText;
    [SerializeField] TMP_Text label;
    [SerializeField] TMP_Text specializationText;
    [SerializeField] SimpleTooltipRemoteTrigger specializationTextTrigger;
    [SerializeField] BuildingMoveButton moveButton;
    [SerializeField] BuildingSleepButton sleepButton;
    [SerializeField] Button nextButton;
    [SerializeField] Button prevButton;
    [SerializeField] BuildingEffectsPanel effectsPanel;
    [SerializeField] BuildingConstructionPanel constructionPanel;
    [SerializeField] BuildingWorkersPanel workersPanel;
    [SerializeField] LayoutGroup[] layoutGroups;
    [Header("Optional Building Elements")]
    [SerializeField] BuildingUpgradesPanel upgradesPanel;

    /// <summary>
    /// Static, so it is shared by all building panels. It is null while none is shown, and Update
    /// returns early in that case.
    /// </summary>
    public static Building currentBuilding;
    /// <summary>
    /// Created in WatchForBuildingRemoval and disposed in Hide.
    /// </summary>
    private IDisposable buildingRemovedRoutine;

    protected override void Start() {
      base.Start();
      StartButtons();
      StartTriggers();
      PrepareForEvents();
      PrepareForConflictingModes();
    }

    private void StartTriggers() {
      specializationTextTrigger.SetUp(GetSpecializationTextTooltip);
    }

    protected void SetUpBuilding(Building building) {
      SetUp();
      // Assigned right after the base SetUp and before every later step, since they all read
      // currentBuilding.
      currentBuilding = building;

      SetUpTexts();
      SetUpLabel();
      SetUpMoveButton();
      SetUpSleepButton();
      SetUpUpgradesPanel();
      SetUpEffectsPanel();
      SetUpConstructionPanel();
      SetUpWorkersPanel();
      SetUpSpecializations();
      SetUpMovingBetweenButtons();
      WatchForBuildingRemoval();
      AdjustMode();
      PlayShowSound();
      PlayBackgroundSound();
      UpdateLayouts();
      // The show event fires last, once the panel is fully configured.
      FireShowEvents();
    }

    /// <summary>
    /// Refreshes only the parts whose state depends on the building being finished.
    /// </summary>
    private void OnBuildingFinished() {
      SetUpMoveButton();
      SetUpSleepButton();
      SetUpWorkersPanel();
    }

    void WatchForBuildingRemoval() {
      // SkipLatestValueOnSubscribe keeps the current value from hiding the panel at once. Any
      // later emission hides it.
      buildingRemovedRoutine = currentBuilding.IsRemoved.SkipLatestValueOnSubscribe().Subscribe(_ => Hide());
    }

    private void AdjustMode() {
      GameMB.ModeService.BuildingPanelShown();
    }

    void SetUpUpgradesPanel() {
      if (upgradesPanel == null) { return; }
      // A building without upgrades hides the optional upgrades panel. Otherwise the building is
      // cast to UpgradableBuilding.
      if (!currentBuilding.HasUpgrades) {
        upgradesPanel.Hide();
        return;
      }
      upgradesPanel.SetUp(currentBuilding as UpgradableBuilding, this);
    }

    void SetUpEffectsPanel() {
      effectsPanel?.SetUp(currentBuilding);
    }

    void SetUpConstructionPanel() {
      constructionPanel?.SetUp(currentBuilding);
    }

    void SetUpWorkersPanel() {
      // Only production buildings fill the workers panel.
      if (currentBuilding is ProductionBuilding productionBuilding) {
        workersPanel?.SetUp(productionBuilding);
      }
    }

    void SetUpSpecializations() {
      specializationText.text = GetText("GameUI_BuildingPanel_SpecializationHeader") + currentBuilding.BuildingModel.GetTagsIconsText();
      // The specialization line is hidden when the model has no tags.
      specializationText.SetParentActive(currentBuilding.BuildingModel.tags.Length > 0);
    }

    string GetSpecializationTextTooltip() => currentBuilding.BuildingModel.GetTagsListText();

    public override void Hide() {
      // Disposed first, so a removal emission cannot call Hide again during teardown.
      buildingRemovedRoutine?.Dispose();
      workersPanel?.Hide();
      // The close event and Deselect run before currentBuilding is cleared, because both use it.
      FireHideEvents();
      Deselect();
      currentBuilding = null;
      base.Hide();
    }

    private void Deselect() {
      // Clears the input pick only when the picked object is this panel's building.
      if (currentBuilding.IsSame(GameMB.GameInputService.PickedObject.Value)) {
        GameMB.GameInputService.Pick(null);
      }
    }

    private void SetUpTexts() {
      nameText.text = currentBuilding.BuildingModel.displayName.Text;
      descText.text = currentBuilding.BuildingModel.Description;
    }

    void SetUpLabel() {
      label.text = currentBuilding.BuildingModel.displayLabel?.ToString();
      // The label is shown only when the model's display label gives text.
      label.SetActive(label.text.IsNotNone());
    }

    void SetUpMoveButton() {
      moveButton.SetUp(currentBuilding);
    }

    void SetUpSleepButton() {
      sleepButton.SetUp(currentBuilding);
    }

    private void Update() {
      if (!IsActive() || currentBuilding == null) {
        return;
      }
      UpdateWorkersPanel();
      UpdatePosition();
      OnUpdate();
      UpdateInput();
    }

    public void UpdateLayouts() {
      layoutGroups.ForceRebuild();
    }

    void UpdateInput() {
      // Cancel input hides the panel and then plays the hide sound.
      if (MB.InputService.WasCanceled()) {
        Hide();
        PlayHideSound();
      }
      if (WasShowNextClicked()) {
        ShowNext();
      }
      if (WasShowPrevClicked()) {
        ShowPrev();
      }
    }

    bool WasShowPrevClicked() {
      // The prev shortcut works only when the button is interactable and visible, and the
      // moving-between lock is free.
      return prevButton.interactable && prevButton.gameObject.activeInHierarchy && !GameMB.ConstructionService.MovingBetweenLock.IsLocked()
        && MB.InputService.WasTriggered(MB.InputConfig.MoveToPrevBuilding);
    }

    bool WasShowNextClicked() {
      return nextButton.interactable && nextButton.gameObject.activeInHierarchy && !GameMB.ConstructionService.MovingBetweenLock.IsLocked()
        && MB.InputService.WasTriggered(MB.InputConfig.MoveToNextBuilding);
    }

    void UpdateWorkersPanel() {
      if (!workersPanel) {
        return;
      }
      // The workers panel shows only once it is initialized and the building is finished.
      if (!workersPanel.Initilized() || !currentBuilding.BuildingState.finished) {
        workersPanel.Hide();
      } else {
        workersPanel.Show();
      }
    }

    private void StartButtons() {
      prevButton.AddCallback(ShowPrev);
      nextButton.AddCallback(ShowNext);
    }

    void SetUpMovingBetweenButtons() {
      bool shouldBeActive = GameMB.ConstructionService.CanMoveBetween(currentBuilding.BuildingModel);
      prevButton.SetActive(shouldBeActive);
      nextButton.SetActive(shouldBeActive);
      amountText.SetActive(shouldBeActive);
      if (shouldBeActive) {
        // Shows the building's index among buildings of the same model. For example, "(2/5)".
        amountText.text = $"({GameMB.ConstructionService.GetShowIndex(currentBuilding)}/{GameMB.ConstructionService.GetAggregatedAmount(currentBuilding.BuildingModel)})";
      }
    }

    private void ShowNext() {
      GameMB.ConstructionService.ShowNext(currentBuilding.BuildingModel.Name, currentBuilding.Id);
    }

    private void ShowPrev() {
      GameMB.ConstructionService.ShowPrev(currentBuilding.BuildingModel.Name, currentBuilding.Id);
    }

    private void PrepareForEvents() {
      // Reacts only while this panel is active and the finished building is the one shown.
      GameMB.GameBlackboardService.BuildingFinished
        .Where(b => IsActive() && b == currentBuilding)
        .Subscribe(_ => OnBuildingFinished())
        .AddTo(this);
    }

    private void PrepareForConflictingModes() {
      // Switching fire mode on hides the panel whenever any preview is current.
      GameMB.ModeService.FireMode
        .Where(isOn => isOn)
        .Subscribe(_ => OnOtherModesStart())
        .AddTo(this);
    }

    void OnOtherModesStart() {
      if (PreviewPanel.currentPreview != null) {
        Hide();
      }
    }

    void PlayShowSound() {
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.BuildingPanelShow);
    }

    void PlayHideSound() {
      MB.SoundsManager.PlaySoundEffect(MB.Sounds.BuildingPanelHide);
    }

    void PlayBackgroundSound() {
      var sound = GetBackgroundSound();
      var playedFor = currentBuilding;
      // Unfinished buildings, or buildings without a background sound, get no loop.
      if (sound == null || !playedFor.BuildingState.finished) {
        return;
      }
      // The building is captured so the loop stops when the panel is destroyed, when no preview is
      // shown, or when another building takes its place.
      MB.SoundsManager.PlayLoopedSoundEffect(sound, () => ShouldStopBackgroundSound(playedFor));
    }

    bool ShouldStopBackgroundSound(Building playedFor) => Destroyed || PreviewPanel.currentPreview == null || playedFor != currentBuilding;

    void FireShowEvents() {
      GameMB.GameBlackboardService.OnBuildingPanelShown.OnNext(currentBuilding);
    }

    void FireHideEvents() {
      GameMB.GameBlackboardService.OnBuildingPanelClosed.OnNext(currentBuilding);
    }

    protected bool ShouldEnableEffectsPanel() {
      return effectsPanel.ShouldBeActive(currentBuilding);
    }

    private void UpdatePosition() {
      // Syncs the panel height to the content height, and skips the write when the two are already
      // approximately equal.
      if (Mathf.Approximately(RectTransform.sizeDelta.y, content.GetRectTransform().rect.size.y)) { return; }
      RectTransform.sizeDelta = new Vector2(RectTransform.sizeDelta.x, content.GetRectTransform().rect.size.y);
    }

    protected abstract void OnUpdate();

    protected virtual SoundModel GetBackgroundSound() {
      return currentBuilding.BuildingView.PanelBackgroundSound;
    }

    protected override void EditorSetUp() {
      base.EditorSetUp();
      EnsureComponent(content, out content, "Content");
      this.EnsureComponent(upgradesPanel, out upgradesPanel, "Content/UpgradesPanel");
      this.EnsureComponent(effectsPanel, out effectsPanel, "Content/EffectsPanel");
      this.EnsureComponent(constructionPanel, out constructionPanel, "Content/ConstructionPanel");
      this.EnsureComponent(workersPanel, out workersPanel, "Content/WorkersPanel");
      this.EnsureComponent(nameText, out nameText, "Content/MainPanel/Name");
      this.EnsureComponent(descText, out descText, "Content/MainPanel/DescContainer/Desc");
      this.EnsureComponent(label, out label, "Content/MainPanel/Label");
      this.EnsureComponent(amountText, out amountText, "Content/MainPanel/AmountText");
      this.EnsureComponent(specializationText, out specializationText, "Content/MainPanel/SpecText/Text");
      this.EnsureComponent(specializationTextTrigger, out specializationTextTrigger, "Content/MainPanel/SpecText/Text");
      this.EnsureComponent(nextButton, out nextButton, "Content/MainPanel/NextButton");
      this.EnsureComponent(prevButton, out prevButton, "Content/MainPanel/PrevButton");
      this.EnsureComponent(moveButton, out moveButton, "Content/MainPanel/MoveButton");
      this.EnsureComponent(sleepButton, out sleepButton, "Content/MainPanel/SleepButton");
      this.EnsureArray(layoutGroups, out layoutGroups);
    }
  }
}
