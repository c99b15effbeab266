/*
 * Opens the trade routes popup, or toggles it with the binding, and greys itself out when routes
 * can't be used, giving the reason in its tooltip. Availability is rechecked when routes are
 * blocked, or when trading posts are finished or removed. Optional counters for routes to collect
 * and to start refresh once per second. It is hidden during any tutorial in the current biome.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UniRx;
using Rendania.Services;

namespace Rendania.View.HUD
{
  public class TradeRoutesPopupButton : GameMB
  {
    [SerializeField]
    Button button;
    [SerializeField]
    SimpleTooltipRemoteTrigger routesBlockedTooltipTrigger;

    [Header("Optional")]
    [SerializeField]
    TMP_Text toCollectCounter;
    [SerializeField]
    TMP_Text toStartCounter;

    /// <summary>
    /// Updated from the popup's request and close streams, so the binding can close a popup that is
    /// already open.
    /// </summary>
    bool isShown = false;

    [SerializeField]
    bool popupAnim = true;

    /// <summary>
    /// One-second interval for SlowUpdate, which refreshes the counters.
    /// </summary>
    protected override float SlowUpdateInterval => 1f;

    void Start()
    {
      StartButton();
      StartTooltipTrigger();
      CallWhenGameReady(SetUp);
      SetUpUpdate(SelfUpdate);
      SetUpSlowUpdate(SlowUpdate);
    }

    private void StartTooltipTrigger()
    {
      routesBlockedTooltipTrigger.SetUp(GetTooltipHeader, GetTooltipDesc);
    }

    private void SetUp()
    {
      PrepareForEvents();
      // Visibility is set only here, at setup. Later events change only whether the button is
      // interactable.
      SetActive(!MB.TutorialService.IsAnyTutorial(Biome));
      AdjustToRoutesStatus();
    }

    private void PrepareForEvents()
    {
      GameBlackboardService.OnRoutesBlocked
        .Subscribe(_ => AdjustToRoutesStatus())
        .AddTo(this);
      GameBlackboardService.TradingPostFinished
        .Subscribe(_ => AdjustToRoutesStatus())
        .AddTo(this);
      // Availability is rechecked on the frame after a removal, not during it, so TradingPosts is
      // read one frame later.
      GameBlackboardService.TradingPostRemoved
        .DelayFrame(1)
        .Subscribe(_ => AdjustToRoutesStatus())
        .AddTo(this);
      GameBlackboardService.TradeRoutesPopupRequested
        .Subscribe(u => isShown = true)
        .AddTo(this);
      GameBlackboardService.TradeRoutesPopupClosed
        .Subscribe(u => isShown = false)
        .AddTo(this);
    }

    private void AdjustToRoutesStatus()
    {
      button.SetInteractable(ShouldBeInteractable(), Prefabs.UIGreyscaleMaterial);
    }

    private bool ShouldBeInteractable()
    {
      // All four conditions must hold. GetTooltipDesc checks the same ones in the same order and
      // reports the first that fails.
      return IsUnlockedInMeta()
        && AnyTradeTownExist()
        && !EffectsService.AreTradeRoutesBlocked()
        && BuildingsService.TradingPosts.Count >= 1;
    }

    string GetTooltipHeader()
    {
      return GetText("GameUI_TraderPanel_TradeRoutesPanel")
        + MB.InputService.GetOptionalControlDisplayString(InputConfig.TradeRoutesPopup);
    }

    string GetTooltipDesc()
    {
      // Order matters here. With routes locked in meta and no trade towns, only the locked message
      // is shown.
      if (!IsUnlockedInMeta()) return GetText("GameUI_TradeRoutesButton_LockedInMeta_Desc");
      if (!AnyTradeTownExist()) return GetText("GameUI_TradeRoutesButton_NoTowns_Desc");
      if (EffectsService.AreTradeRoutesBlocked()) return GetText("GameUI_TradeRoutesButton_RoutesBlockedTooltip_Desc");
      // <= 0 is the opposite of >= 1 in ShouldBeInteractable, so the default text with counts
      // appears only when all four conditions pass.
      if (BuildingsService.TradingPosts.Count <= 0) return GetText("GameUI_TradeRoutesButton_NoTradingPostTooltip_Desc");

      return GetText("GameUI_TradeRoutesButton_Default_Desc", GetRoutesToCollect(), GetRoutesToStart());
    }

    private int GetRoutesToCollect()
    {
      return TradeRoutesService.CountRoutesToCollect();
    }

    private int GetRoutesToStart()
    {
      return TradeRoutesService.CountMaxRoutesToStart();
    }

    void StartButton()
    {
      button.onClick.AddListener(ShowPopup);
    }

    void ShowPopup()
    {
      // popupAnim is both sent as the request payload and used as a gate on the binding in
      // ShouldIgnoreInput.
      GameBlackboardService.TradeRoutesPopupRequested.OnNext(popupAnim);
    }

    void HidePopup()
    {
      GameBlackboardService.TradeRoutesPopupCloseRequested.OnNext();
    }

    private bool IsUnlockedInMeta()
    {
      return MetaPerksService.AreTradeRoutesEnabled();
    }

    private bool AnyTradeTownExist()
    {
      return StateService.Trade.tradeTowns.Count > 0;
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
      return !(button.interactable && popupAnim && InputService.WasTriggered(InputConfig.TradeRoutesPopup));
    }

    void SlowUpdate()
    {
      UpdateToCollect();
      UpdateToStart();
    }

    private void UpdateToCollect()
    {
      if (toCollectCounter == null)
      {
        return;
      }
      // When nothing is left to collect, the counter's parent is hidden, so a zero badge never
      // shows.
      int counter = GetRoutesToCollect();
      if (counter <= 0)
      {
        toCollectCounter.SetParentActive(false);
        return;
      }
      toCollectCounter.text = counter.ToString();
      toCollectCounter.SetParentActive(true);
    }

    private void UpdateToStart()
    {
      if (toStartCounter == null)
      {
        return;
      }
      int counter = GetRoutesToStart();
      // The to-start badge is also hidden while the button is greyed out, so it appears only when
      // the button can be used.
      if (!button.interactable || counter <= 0)
      {
        toStartCounter.SetParentActive(false);
        return;
      }

      toStartCounter.text = counter.ToString();
      toStartCounter.SetParentActive(true);
    }

    void EditorSetUp()
    {
      EnsureComponent(ref button);
      EnsureComponent(ref routesBlockedTooltipTrigger);
    }
  }
}
