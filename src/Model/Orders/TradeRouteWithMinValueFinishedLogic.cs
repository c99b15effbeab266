/*
 * Counts finished trade routes whose price amount is at least minAmber, completing once amount of
 * them are counted. It shares the plain route icon but adds its own type icon. Its objective line
 * states progress together with minAmber.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TradeRouteWithMinValueFinishedLogic : OrderLogic {
    public int amount;
    public int minAmber;

    public override OrderLogicType Type => OrderLogicType.TradeRouteWithMinValueFinished;
    public override bool Timed => false;
    public override Sprite Icon => Config?.tradeRouteFinishedIcon;
    public override Sprite TypeIcon => Config.tradeRouteWithMinValueFinishedLogicIcon;
    public override string DisplayName => GetText(Config.tradeRouteWithMinValueFinishedLogicName.key);
    public override string Description => GetText(Config.tradeRouteWithMinValueFinishedLogicDesc.key, amount, minAmber);

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);
    public override string GetObjectiveText(ObjectiveState state) {
      return GetText(Config.tradeRouteWithMinValueFinishedLogicObjective.key, GetAmountText(state), minAmber);
    }

    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    /// <summary>
    /// Takes the state first and the route second, the reverse of
    /// TradeRouteFinishedWithAmountLogic. With minAmber 10, a route priced 9 is skipped and one
    /// priced 10 counts.
    /// </summary>
    public void TradeRouteFinished(ObjectiveState state, RouteState route) {
      if (route.price.amount < minAmber) return;
      state.amount++;
    }
    
    public override bool CanBePicked() => TradeRoutesService.IsTradeRoutesContentFitting();
  }
}
