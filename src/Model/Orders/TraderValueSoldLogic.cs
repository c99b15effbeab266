/*
 * Sums the value of everything sold to the trader into floatAmount and completes once that total
 * reaches valueInAmbers. amount is not used by this logic.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TraderValueSoldLogic : OrderLogic {
    public int valueInAmbers;
    public override OrderLogicType Type => OrderLogicType.TraderValueSold;
    public override bool Timed => false;
    public override Sprite Icon => Config?.tradeGoodsIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => Config?.tradeGoodsName.Text;
    public override string Description => GetDescription();

    private string GetDescription() {
      return GetText(Config.tradeGoodsLogicDesc.key, valueInAmbers);
    }

    public override string GetAmountText() => valueInAmbers.ToString();

    public override string GetAmountText(ObjectiveState state) {
      // Progress is shown floored, so a total of 9.9 against 10 reads as 9, while IsCompleted
      // still compares the unfloored float.
      return RichTextService.GetRichRangeText(state.floatAmount.FloorToInt(), valueInAmbers);
    }

    public override void InitState(ObjectiveState state) { }
    public override bool IsCompleted(ObjectiveState state) => state.floatAmount >= valueInAmbers;

    public void OnMerchandiseSold(ObjectiveState state, float value) => state.floatAmount += value;
    
    public override bool CanBePicked() => !TradeService.IsTradingBlocked();
  }
}
