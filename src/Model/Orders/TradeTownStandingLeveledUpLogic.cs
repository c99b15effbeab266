/*
 * The objective is met when amount trade towns have reached the given standing level. InitState
 * counts towns already at or above that level. After that, StandingLeveledUp adds one only when a
 * town lands exactly on the level, so each town is counted once as it crosses it.
 */
using System;
using System.Linq;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class TradeTownStandingLeveledUpLogic : OrderLogic {
    public int amount;
    public int standing;

    public override OrderLogicType Type => OrderLogicType.TradeTownStandingLeveledUp;
    public override bool Timed => false;
    public override Sprite Icon => Config?.tradeTownStandingLeveledUpIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetText(Config.tradeTownStandingLeveledUpLogicName.key);
    public override string Description => GetText(Config.tradeTownStandingLeveledUpLogicDesc.key, amount, standing);

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state) {
      state.amount = CountTradeTownsWithEnoughStanding();
    }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public void StandingLeveledUp(ObjectiveState state, TradeTownState tradeTown) {
      // The exact match keeps later level-ups from counting again: with standing 2, a town rising
      // to 2 adds one, and rising on to 3 adds nothing.
      if (tradeTown.standingLevel != standing) return;
      state.amount++;
    }

    public override bool CanBePicked() {
      return !EffectsService.AreTradeRoutesBlocked() && MetaPerksService.AreTradeRoutesEnabled() && EnoughTradeTownsExist();
    }

    /// <summary>
    /// Pickable only when the number of trade towns alone could reach amount.
    /// </summary>
    private bool EnoughTradeTownsExist() => StateService.Trade.tradeTowns.Count >= amount;

    private int CountTradeTownsWithEnoughStanding() {
      return StateService.Trade.tradeTowns.Count(t => t.standingLevel >= standing);
    }
  }
}
