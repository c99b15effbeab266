/*
 * The objective is met once water has been used amount times, either of one WaterModel or, when
 * water is null, of any kind. Each OnWaterUsed call from a workshop of the matching water type
 * adds one. With startWithCurrentValue set, InitState seeds amount from StatsService totals and
 * also sets completed, so an order can start already done.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class WaterUsedLogic : OrderLogic {
    public bool startWithCurrentValue;
    public int amount;
    [AllowedNull] public WaterModel water;

    public override OrderLogicType Type => OrderLogicType.WaterUsed;
    public override bool Timed => false;
    public override Sprite Icon => GetIcon();
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetDisplayName();
    public override string Description => GetDescription();

    /// <summary>
    /// A null water means any type, which shows the any-water icon; otherwise the water's own icon
    /// is used.
    /// </summary>
    private Sprite GetIcon() => !AnyType() ? water?.Icon : Config?.anyWaterUsedIcon;

    private string GetDisplayName() {
      return AnyType()
        ? GetText(Config.anyWaterUsedName.key)
        : GetText(Config.waterUsedName.key, water.displayName);
    }

    private string GetDescription() {
      return AnyType()
       ? GetText(Config.anyWaterUsedDesc.key, amount)
        : GetText(Config.waterUsedDesc.key, amount, water.GetNameWithIcon());
    }

    public override string GetObjectiveText(ObjectiveState state) {
      return AnyType()
        ? GetText(Config.anyWaterUsedObjective.key, GetAmountText(state))
        : GetText(Config.waterUsedObjective.key, GetAmountText(state), water.displayName);
    }

    public override string GetAmountText() => amount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, amount);

    public override void InitState(ObjectiveState state) {
      if (!startWithCurrentValue) return;
      state.amount = GetInitValue();
      state.completed = IsCompleted(state);
    }

    private int GetInitValue() {
      // For any type, the used counts of every water in Settings.Waters are added together. For
      // example, 30 and 25 give 55, which with amount 50 completes the objective at once.
      if (water == null) return Settings.Waters.Sum(new Func<WaterModel, int>(StatsService.GetWaterUsed));
      return StatsService.GetWaterUsed(water);
    }
    
    public override bool IsCompleted(ObjectiveState state) => state.amount >= amount;

    public void OnWaterUsed(ObjectiveState state, Workshop workshop) {
      if (!AnyType() && workshop.GetWaterType() != water) return;
      state.amount++;
    }

    public override bool CanBePicked() => MetaPerksService.IsRainpunkEnabled();

    private bool AnyType() => water == null;
  }
}
