/*
 * Counts finished trade routes, completing once amount reaches the configured amount. InitState
 * leaves the state untouched, so progress starts from whatever amount the state already holds.
 * Orders are pickable only while trade route content fits.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TradeRouteFinishedLogic : OrderLogic {
    public int amount;

    public override OrderLogicType Type => OrderLogicType.TradeRouteFinished;
    public override bool Timed => false;
    public override Sprite Icon => Config?.tradeRouteFinishedIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetText(Config.tradeRouteFinishedLogicName.key);
    public override string Description => GetText(Config.tradeRouteFinishedLogicDesc.key, amount);

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);
    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    /// <summary>
    /// Each call adds exactly one, whatever the route; amount 3 needs three calls.
    /// </summary>
    public void TradeRouteFinished(ObjectiveState state) => state.amount++;

    public override bool CanBePicked() => TradeRoutesService.IsTradeRoutesContentFitting();
  }
}
