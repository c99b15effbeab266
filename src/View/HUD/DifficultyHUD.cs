/*
 * Shows the current difficulty's short name and opens a difficulty tooltip on hover, and shows or
 * hides itself from a client preference. The text and hover hookup wait for the game to be ready.
 * The preference subscription starts at once in Start.
 */
using Rendania.Services;
using Rendania.View.UI;
using Rendania.WorldMap.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UniRx;

namespace Rendania.View.HUD
{
  public class DifficultyHUD : GameMB
  {
    [SerializeField]
    TMP_Text text;

    [SerializeField]
    TooltipTrigger trigger;

    [SerializeField]
    TooltipSettingsOverride tooltipSettings;

    void Start()
    {
      CallWhenGameReady(SetUp);
      PreapreForEvents();
    }

    private void SetUp()
    {
      SetUpTrigger();
      SetUpText();
    }

    private void SetUpTrigger()
    {
      trigger.OnPointerEnter.Subscribe(_ => ShowTooltip()).AddTo(this);
      trigger.OnPointerExit.Subscribe(_ => HideTooltip()).AddTo(this);
    }

    private void ShowTooltip()
    {
      // The tooltip is shared and looked up by type. It is anchored to this element's
      // RectTransform, and HideTooltip passes the same transform.
      TooltipsService
        .Get<DifficultyTooltip>()
        .Show(RectTransform, tooltipSettings.settings, BiomeService.Difficulty, Biome, true);
    }

    private void HideTooltip()
    {
      TooltipsService
        .Get<DifficultyTooltip>()
        .Hide(RectTransform);
    }

    private void SetUpText()
    {
      text.text = BiomeService.Difficulty.shortName;
    }

    private void PreapreForEvents()
    {
      // Each value emitted by DifficultyHudEnabled goes straight to SetActive, so changing the
      // preference shows or hides this element while the game runs.
      MB.ClientPrefsService.DifficultyHudEnabled
        .Subscribe(SetActive)
        .AddTo(this);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref trigger);
      EnsureComponent(ref tooltipSettings);
      EnsureComponent(ref text, childPath: "Counter");
    }
  }
}
