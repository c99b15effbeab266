/*
 * The objective is met when minAmount buildings of one upgradable type stand at minLevel or above.
 * With startWithCurrentValue set, InitState counts such buildings already built. Later progress
 * comes from OnBuildingUpgraded, and the order is pickable only once that building is unlocked.
 */
using System;
using System.Linq;
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class UpgradedBuildingOwnedLogic : OrderLogic {
    public int minAmount;
    public int minLevel;
    public UpgradableBuildingModel building;
    public bool startWithCurrentValue;

    public override OrderLogicType Type => OrderLogicType.UpgradedBuildingOwned;
    public override bool Timed => false;
    public override Sprite Icon => Config.upgradedBuildingOwned;
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetText(Config.upgradedBuildingOwnedName.key, building.displayName, minLevel);
    public override string Description => GetText(Config.upgradedBuildingOwnedDesc.key, minAmount, building.displayName, minLevel);

    public override string GetAmountText() => minAmount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, minAmount);

    public override void InitState(ObjectiveState state) {
      if (!startWithCurrentValue) return;
      // A null list leaves amount as it was. Otherwise, three buildings at levels 1, 2 and 3 with
      // minLevel 2 give amount 2.
      var bs = BuildingsService.GetBuildings(building.Name);
      if (bs == null) return;
      state.amount = bs.Count(b => b.UpgradableState.level >= minLevel);
    }

    public override bool IsCompleted(ObjectiveState state) => state.amount >= minAmount;

    /// <summary>
    /// An upgrade that brings a building to minLevel adds one. Later upgrades of the same building do not count again.
    /// </summary>
    public void OnBuildingUpgraded(ObjectiveState state, UpgradableBuilding building) {
      // The parameter shadows the field, so this.building is the configured model, compared with
      // the upgraded building's model.
      if (this.building != building.UpgradableModel) return;
      if (building.UpgradableState.level != minLevel) return;
      state.amount++;
    }

    public override bool CanBePicked() => MetaConditionsService.IsUnlocked(building);
  }
}
