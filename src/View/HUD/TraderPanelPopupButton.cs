/*
 * Opens the trader panel for the current main visit on click. Each frame it enables the button
 * only while a trading post exists.
 */
using Rendania.Buildings.UI.Trade;
using Rendania.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.View.HUD
{
  /// <summary>
  /// Button that opens <see cref="TraderPanel"/>.
  /// </summary>
  public class TraderPanelPopupButton : GameMB
  {
    [SerializeField]
    Button button;
    [SerializeField]
    SimpleTooltipTrigger trigger;

    void Start()
    {
      StartButton();
      SetUpUpdate(SelfUpdate);
    }

    void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    void SelfUpdate()
    {
      button.interactable = BuildingsService.TradingPosts.Count > 0;
      // The tooltip trigger is the opposite of interactability, so it works only while the button
      // can't be clicked.
      trigger.enabled = !button.interactable;
    }

    void ShowPopup()
    {
      TraderPanel.Instance.Show(TradeService.GetCurrentMainVisit());
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
      EnsureComponent(ref trigger);
    }
  }
}
