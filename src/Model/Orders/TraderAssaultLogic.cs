/*
 * Counts trader assaults: OnTraderAssaulted adds one per call, and the objective is met at
 * minAmount. InitState does nothing, so progress starts from the state's existing amount. The
 * order can be picked only while trading is not blocked.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TraderAssaultLogic : OrderLogic {
    public int minAmount;

    public override OrderLogicType Type => OrderLogicType.TraderAssault;
    public override bool Timed => false;
    public override Sprite Icon => Config.traderAssaultIcon;
    public override Sprite TypeIcon => null;
    /// <summary>
    /// The name is the plain config text; only the description is formatted with minAmount.
    /// </summary>
    public override string DisplayName => Config.traderAssaultLogicName.Text;
    public override string Description => GetText(Config.traderAssaultLogicDesc.key, minAmount);

    public override string GetAmountText() => minAmount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, minAmount);
    public override void InitState(ObjectiveState state) { }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= minAmount;

    public void OnTraderAssaulted(ObjectiveState state) => state.amount++;

    public override bool CanBePicked() => !TradeService.IsTradingBlocked();
  }
}
