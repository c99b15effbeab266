/*
 * Opens the orders popup on click, and toggles it with the orders binding using open and close
 * state from blackboard streams. It hides itself while orders are blocked or before any order has
 * started. It can also drive a "NewOrder" animator flag for unseen orders. Once the game is ready,
 * order starts and popup open and close events refresh the view.
 */
using Rendania.Model.Orders;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;
using Cysharp.Threading.Tasks;

namespace Rendania.View.HUD
{
  public class OrdersPopupButton : GameMB
  {
    [SerializeField]
    bool animate;
    [SerializeField]
    Animator animator;
    [SerializeField]
    Button button;
    [SerializeField]
    SimpleTooltipRemoteTrigger tooltipTrigger;

    /// <summary>
    /// Set by OrdersPopupRequested and cleared on OrdersPopupClosed. It decides whether the binding
    /// closes or opens the popup.
    /// </summary>
    bool isShown = false;

    void Start()
    {
      StartButton();
      StartAnimator();
      StartTooltip();
      PrepareForEvents();
      CallWhenGameReady(SetUp);
      SetUpUpdate(SelfUpdate);
    }

    private void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    private void PrepareForEvents()
    {
      // Both this subscription and UpdateButton call SetActive, so whichever runs last decides
      // visibility.
      GameBlackboardService.OnOrdersBlocked
        .Subscribe(b => SetActive(!b))
        .AddTo(this);
      GameBlackboardService.OrdersPopupRequested
        .Subscribe(u => isShown = true)
        .AddTo(this);
      GameBlackboardService.OrdersPopupClosed
        .Subscribe(u => isShown = false)
        .AddTo(this);
    }

    private void StartTooltip()
    {
      tooltipTrigger.SetUp(GetTooltipDesc);
    }

    void StartAnimator()
    {
      animator.enabled = animate;
    }

    void SetUp()
    {
      GameMB.OrdersService.OnOrderStarted.Subscribe(_ => UpdateView()).AddTo(this);
      GameBlackboardService.OrdersPopupOpened.Subscribe(_ => UpdateView()).AddTo(this);
      // OrdersPopupClosed has a second subscriber here, which also refreshes the button and
      // animator after the popup closes.
      GameBlackboardService.OrdersPopupClosed.Subscribe(_ => OnPopupClosed()).AddTo(this);
      UpdateView();
    }

    private void OnPopupClosed()
    {
      isShown = false;
      UpdateView();
    }

    private void UpdateView()
    {
      UpdateButton();
      UpdateAnimator();
    }

    private void UpdateButton()
    {
      SetActive(OrdersService.WasAnyOrderStarted());
    }

    private void UpdateAnimator()
    {
      if (animate)
      {
        animator.SetBool("NewOrder", OrdersService.IsAnyOrderUnseen());
      }
    }

    void ShowPopup()
    {
      // Sends true on the same request stream where SimpleOrdersPopupButton sends false.
      GameBlackboardService.OrdersPopupRequested.OnNext(true);
    }

    void HidePopup()
    {
      GameBlackboardService.OrdersPopupCloseRequested.OnNext();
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
      // Input is handled only when the button is interactable, animate is set, and the binding
      // fired this frame. With animate off, the key never toggles the popup.
      return !(button.interactable && animate && InputService.WasTriggered(InputConfig.OrdersPopup));
    }

    string GetTooltipDesc()
    {
      return GetText("GameUI_Orders") + MB.InputService.GetOptionalControlDisplayString(InputConfig.OrdersPopup);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
      EnsureComponent(ref animator);
      EnsureComponent(ref tooltipTrigger);
    }
  }
}
