/*
 * Counts merchandise bought from the trader. Every OnMerchandiseSold call adds one, whatever
 * effect is passed, and the objective is met once amount purchases are counted. Nothing is seeded
 * in InitState, and the order is pickable only while trading is not blocked.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TraderMerchandiseBoughtLogic : OrderLogic {
    public int amount;
    public override OrderLogicType Type => OrderLogicType.TraderMerchandiseBought;
    public override bool Timed => false;
    public override Sprite Icon => Config?.traderMerchandiseBoughtIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => Config?.traderMerchandiseBoughtName.Text;
    public override string Description => GetDescription();

    private string GetDescription() {
      return GetText(Config.traderMerchandiseBoughtLogicDesc.key, amount);
    }

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);
    public override void InitState(ObjectiveState state) { }
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    /// <summary>
    /// Each call is one purchase, so amount 3 needs three calls.
    /// </summary>
    public void OnMerchandiseSold(ObjectiveState state, EffectModel effect) => state.amount++;

    public override bool CanBePicked() => !TradeService.IsTradingBlocked();
  }
}
