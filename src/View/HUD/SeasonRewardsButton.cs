/*
 * Shows the season rewards button while a cornerstone reward pick is pending and hides it once
 * none remains, playing a sound each time it is shown. Clicking it, or a dev key in debug mode,
 * asks the blackboard for the rewards popup.
 */
using Rendania.Model;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD
{
  public class SeasonRewardsButton : GameMB
  {
    [SerializeField]
    Button button;

    /// <summary>
    /// Null means no pick is pending, and HasNoPick tests exactly that.
    /// </summary>
    RewardPickState State => CornerstonesService.GetCurrentPick();

    void Start()
    {
      StartButton();
      PrepareForEvents();

      CallWhenGameReady(SetUp);
      SetUpDebugUpdate(DebugUpdate);
    }

    void SetUp()
    {
      CheckForOngoingPick();
    }

    void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    void PrepareForEvents()
    {
      // Every pick change shows the button and plays the sound without checking State. It is
      // hidden only after a reward is picked with no pick left, or at setup.
      CornerstonesService.OnPicksChanged.Subscribe(_ => Show()).AddTo(this);
      CornerstonesService.OnRewardsPicked.Where(HasNoPick).Subscribe(_ => Hide()).AddTo(this);
    }

    void CheckForOngoingPick()
    {
      if (HasNoPick())
      {
        Hide();
        return;
      }
      Show();
    }

    private bool HasNoPick()
    {
      return State is null;
    }

    void Show()
    {
      PlayShowSound();
      SetActive(true);
    }

    void Hide()
    {
      SetActive(false);
    }

    private void PlayShowSound()
    {
      MB.SoundsManager.PlaySoundEffect(Sounds.SeasonRewardsButtonShow);
    }

    void ShowPopup()
    {
      GameBlackboardService.OnRewardsPopupRequested.OnNext();
    }

    void DebugUpdate()
    {
      if (!IsDebugMode) return;

      if (InputService.WasTriggered(InputConfig.DevSeasonRewardsButton))
      {
        ShowPopup();
      }
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button, childPath: "Button");
    }
  }
}
