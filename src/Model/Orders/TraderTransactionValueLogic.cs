/*
 * Counts trader transactions worth at least valueInAmbers each, completing when amount of them are
 * counted. The value of a transaction only decides whether it counts; it is never summed.
 */
using System;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TraderTransactionValueLogic : OrderLogic {
    public int valueInAmbers;
    public int amount;

    public override OrderLogicType Type => OrderLogicType.TraderTransactionValue;
    public override bool Timed => false;
    public override Sprite Icon => Config?.traderValueSoldIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => Config?.traderTransactionValueName.Text;
    public override string Description => GetDescription();

    private string GetDescription() {
      return GetText(Config.traderTransactionValueLogicDesc.key, valueInAmbers, amount);
    }

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);
    public override void InitState(ObjectiveState state) { }
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public void OnMerchandiseSold(ObjectiveState state, float value) {
      // Smaller transactions are dropped, not added up: with valueInAmbers 10, a value of 9.5 adds
      // nothing and 10 adds one.
      if (value < valueInAmbers) return;
      state.amount++;
    }

    public override bool CanBePicked() => !TradeService.IsTradingBlocked();
  }
}
