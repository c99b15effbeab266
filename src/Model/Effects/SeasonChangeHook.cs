/*
 * Hook on season change, configured with a season, an any-season flag, a yearly interval and an
 * end-of-season removal flag. The description receives the localized season and the interval.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects {
    public class SeasonChangeHook : HookLogic {
    public bool anySeason;
    public Season season;
    [Range(1, 10)]
    public int yearsInterval = 1;
    public bool removeAfterSeasonEnds;

    public override HookLogicType Type => HookLogicType.SeasonChange;
    protected override string FormatedDescription => this.TryFormat(this.description.Text, this.season.Localize(), this.yearsInterval);
    protected override string GetDescriptionInfo => $"{{0}} - season name, {{1}} - amount";

    public override bool HasImpactOn(BuildingModel building) {
      return false;
    }

    public override bool CanBeDrawn() {
      return true;
    }

    public override string GetAmountText() {
      // Returns the enum name, not the localized name used in the description. Neither the int nor
      // the float amount is overridden, so both read 0.
      return this.season.ToString();
    }
  }
}
