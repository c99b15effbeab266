/*
 * Opens the orders popup on click and is interactable only once an order has started, rechecked
 * every frame. Its tooltip shows the orders label with the binding's display string added.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.View.HUD
{
  public class SimpleOrdersPopupButton : GameMB
  {
    [SerializeField]
    Button button;
    [SerializeField]
    SimpleTooltipRemoteTrigger tooltipTrigger;

    void Start()
    {
      StartButton();
      StartTooltip();
      SetUpUpdate(SelfUpdate);
    }

    private void StartTooltip()
    {
      tooltipTrigger.SetUp(GetTooltipDesc);
    }

    void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    void SelfUpdate()
    {
      button.interactable = OrdersService.WasAnyOrderStarted();
    }

    void ShowPopup()
    {
      // Sends false on the same request stream where OrdersPopupButton sends true.
      GameBlackboardService.OrdersPopupRequested.OnNext(false);
    }

    string GetTooltipDesc()
    {
      return GetText("GameUI_Orders") + MB.InputService.GetOptionalControlDisplayString(InputConfig.OrdersPopup);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
      EnsureComponent(ref tooltipTrigger);
    }
  }
}
