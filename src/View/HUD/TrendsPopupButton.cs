/*
 * Opens the trends popup on click and toggles it with the trends binding, tracking open and close
 * state from blackboard streams. In the biome's first tutorial it hides itself and never registers
 * the per-frame input check. Otherwise polling starts once the game is ready.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Rendania.View.HUD
{
  public class TrendsPopupButton : GameMB
  {
    [SerializeField]
    Button button;
    [SerializeField]
    SimpleTooltipRemoteTrigger tooltipTrigger;
    [SerializeField]
    bool playShowAnim = true;

    /// <summary>
    /// Set when a trends popup is requested and cleared when it closes. CheckForInput closes the
    /// popup when this is true and opens it otherwise.
    /// </summary>
    bool isShown = false;

    void Start()
    {
      StartButton();
      StartTooltip();
      PrepareForEvents();
      CallWhenGameReady(SetUp);
    }

    private void SetUp()
    {
      if (MB.TutorialService.IsFirstTutorial(Biome))
      {
        SetActive(false);
      }
      else
      {
        SetUpUpdate(SelfUpdate);
      }
    }

    private void PrepareForEvents()
    {
      GameBlackboardService.TrendsPopupRequested
        .Subscribe(u => isShown = true)
        .AddTo(this);
      GameBlackboardService.TrendsPopupClosed
        .Subscribe(u => isShown = false)
        .AddTo(this);
    }

    void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    private void StartTooltip()
    {
      tooltipTrigger.SetUp(GetTooltipDesc);
    }

    void ShowPopup()
    {
      GameBlackboardService.TrendsPopupRequested.OnNext(playShowAnim);
    }

    void HidePopup()
    {
      GameBlackboardService.TrendsPopupCloseRequested.OnNext();
    }

    void SelfUpdate()
    {
      CheckForInput();
    }

    void CheckForInput()
    {
      if (ShouldIgnoreInput())
      {
        return;
      }
      if (isShown)
      {
        HidePopup();
      }
      else
      {
        ShowPopup();
      }
    }

    private bool ShouldIgnoreInput()
    {
      // With playShowAnim false, the binding is ignored and only clicks open the popup.
      return !(button.interactable && playShowAnim && InputService.WasTriggered(InputConfig.TrendsPopup));
    }

    string GetTooltipDesc()
    {
      return GetText("MenuUI_KeyBindings_Action_TrendsPopup") + MB.InputService.GetOptionalControlDisplayString(InputConfig.TrendsPopup);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
      EnsureComponent(ref tooltipTrigger);
    }
  }
}
