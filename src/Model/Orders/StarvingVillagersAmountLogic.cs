/*
 * The objective is met when at least minAmount villagers are hungry at the same time, counting one
 * race if race is set and all villagers otherwise. Unlike the event counters, amount is a fresh
 * recount of live villagers in both InitState and Update. It can therefore fall again when fewer
 * are hungry, and progress moves only while the caller keeps calling Update.
 */
using System;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Model.Orders {
  [Serializable]
  public class StarvingVillagersAmountLogic : OrderLogic {
    [AllowedNull] public RaceModel race;
    
    public int minAmount;
    
    public override OrderLogicType Type => OrderLogicType.StarvingVillagersAmount;
    public override bool Timed => false;
    public override Sprite Icon => Config.starvingVillagersIcon;
    public override Sprite TypeIcon => null;
    public override string DisplayName => GetDisplayNameName();
    public override string Description => GetDescription();

    private string GetDisplayNameName() {
      return !HasRace()
        ? GetText(Config.starvingVillagersName.key)
        : GetText(Config.starvingVillagersByRaceName.key, race.pluralName);
    }

    private string GetDescription() {
      return !HasRace()
        ? GetText(Config.starvingVillagersDesc.key, minAmount)
        : GetText(Config.starvingVillagersByRaceDesc.key, minAmount, race.pluralName);
    }

    public override string GetAmountText() => minAmount.ToString();
    public override string GetAmountText(ObjectiveState state) => RichTextService.GetRichRangeText(state.amount, minAmount);

    public override void InitState(ObjectiveState state) {
      state.amount = CalculateAmount();
    }

    public void Update(ObjectiveState state) {
      state.amount = CalculateAmount();
    }

    /// <summary>
    /// With race set, the count reads VillagersService.Races by race.Name, and CanBePicked allows a
    /// set race only when RacesService.HasRace holds. For example, 4 hungry villagers of that race
    /// with minAmount 3 give amount 4, which completes the objective.
    /// </summary>
    private int CalculateAmount() {
      return HasRace()
        ? VillagersService.Races[race.Name].Count(v => v.IsHungry())
        : VillagersService.Villagers.Values.Count(v => v.IsHungry());
    }
    
    public override bool IsCompleted(ObjectiveState state) => state.amount >= minAmount;
    public override bool CanBePicked() => MetaPerksService.IsConsumptionControlEnabled() && (race == null || RacesService.HasRace(race));
    private bool HasRace() => race != null;

  }
}
