/*
 * Counts only finished trade routes whose offerAmount reaches minOfferAmount, which is 2 unless
 * configured otherwise. The objective is met once that count reaches amount. The objective line
 * uses its own localized pattern, carrying both the progress range and minOfferAmount.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TradeRouteFinishedWithAmountLogic : OrderLogic {
    
    public int amount;
    public int minOfferAmount = 2;

    public override OrderLogicType Type => OrderLogicType.TradeRouteFinishedWithAmount;
    public override bool Timed => false;
    public override Sprite Icon => Config?.tradeRouteFinishedWithAmountIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetText(Config.tradeRouteFinishedWithAmountLogicName.key);
    public override string Description => GetText(Config.tradeRouteFinishedWithAmountLogicDesc.key, amount, minOfferAmount);

    public override string GetAmountText() => amount.ToString();
    public override string GetObjectiveText(ObjectiveState state) {
      return GetText(Config.tradeRouteFinishedWithAmountLogicObjective.key, GetAmountText(state), minOfferAmount);
    }

    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);
    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public void TradeRouteFinished(RouteState route, ObjectiveState state) {
      // Routes below the threshold are ignored outright. With minOfferAmount 2, an offerAmount of
      // 1 leaves amount as it is, while 2 or more adds one.
      if (route.offerAmount < minOfferAmount) return;
      state.amount++;
    }

    public override bool CanBePicked() => TradeRoutesService.IsTradeRoutesContentFitting();
  }
}
