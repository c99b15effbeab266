/*
 * Collects the bonuses, rates and locks that game effects grant and turns them into the final
 * values other systems ask for, such as production times, capacities, speeds, prices and blight
 * rates. Grant, Block and Remove methods write into the shared EffectsState from StateService. Get
 * methods combine those values with base values, often add meta-perk values, and clamp the result
 * to the limits in PerksConfig. When loading a game whose WasNotLoaded flag is set, it sizes the
 * reputation-source array, applies biome, world-field and early difficulty effects, and queues the
 * late effects as a loading callback. The reactive flags are rebuilt from the owner collections on
 * every load. Many changes are pushed to subscribers through UniRx subjects and the
 * GameBlackboardService blocked streams.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Characters.Carts;
using Rendania.Characters.Villagers;
using Rendania.Controller.Generator;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.Events;
using Rendania.Model.Orders;
using Rendania.Model.State;
using Rendania.Model.Trade;
using Rendania.Services;
using Rendania.Services.Effects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
  public class EffectsService : GameService, IEffectsService {

    /// <summary>
    /// Publishes the delta passed to GrantBuildingsStorageGlobalCapacity, not the new total;
    /// subscribers that need the total read GetBuildingStorageCapacity.
    /// </summary>
    public Subject<int> OnBuildingsStorageGlobalCapacityChanged { get; } = new Subject<int>();
    public Subject<int> OnSeasonalEffectsMinHostilityChanged { get; } = new Subject<int>();
    public Subject<EffectEvent> OnBuildingStorageCapacityChanged { get; } = new Subject<EffectEvent>();
    public Subject<Unit> OnSacrificeStacksChanged { get; } = new Subject<Unit>();
    /// <summary>
    /// Unlike the other int subjects here, this one carries the running total of picks after each
    /// grant.
    /// </summary>
    public Subject<int> WildcardPicksChanged { get; } = new Subject<int>();
    public Subject<float> OnConstructionCostsChanged { get; } = new Subject<float>();
    public Subject<Unit> OnGrassLocationRequested { get; } = new Subject<Unit>();
    public Subject<Unit> OnSpringsLocationRequested { get; } = new Subject<Unit>();

    /// <summary>
    /// These flags mirror owner collections in EffectsState: PrepareInitialValues sets them on
    /// load, and each grant or removal of the matching owner rewrites them.
    /// </summary>
    public ReactiveProperty<bool> GladeInfo { get; } = new ReactiveProperty<bool>();
    /// <summary>
    /// True while no owner blocks dangerous glade info. This is the inverse of the flags below,
    /// which are true while any owner exists.
    /// </summary>
    public ReactiveProperty<bool> DangerousGladeInfo { get; } = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> IsHearthSacrificeBlocked { get; } = new ReactiveProperty<bool>();
    public ReactiveProperty<bool> IsVillagerDeathEffectBlocked { get; } = new ReactiveProperty<bool>();
    public ReactiveProperty<BiomGenerationModel> MapGenerationOverride { get; } = new ReactiveProperty<BiomGenerationModel>();
    public ReactiveProperty<TextAsset> InitialGladeReplacement { get; } = new ReactiveProperty<TextAsset>();

    /// <summary>
    /// Read once when the service is constructed; every clamp below takes its min and max from this
    /// config.
    /// </summary>
    PerksConfig PerksConfig = Serviceable.Settings.perksConfig;

    SaveVillagerEffectsHelper villagerEffectsHelper = new SaveVillagerEffectsHelper();

    /// <summary>
    /// Resolved through StateService on each access, so the service holds no copy of the numbers
    /// and every Grant and Block method writes straight into this state object.
    /// </summary>
    EffectsState Effects => Serviceable.StateService.Effects;
    MetaPerksState MetaPerks => Serviceable.MetaStateService.Perks;

    protected override IService[] GetDependencies() => new IService[] {
      Serviceable.StateService,
      Serviceable.GameContentService,
      Serviceable.BiomeService,
      Serviceable.RacesService,
    };

    /// <summary>
    /// WasNotLoaded gates the one-time setup. PrepareInitialLists must run before any effect adds a
    /// reputation-source rate, the late effects are only queued as a callback to run later in
    /// loading, and the early effects are applied at once. When the flag is false, nothing in this
    /// method applies an effect; the values already stored in the state are kept.
    /// </summary>
    protected override UniTask OnLoading() {
      if (Serviceable.WasNotLoaded) {
        PrepareInitialLists();
        Serviceable.GameServices.AddLoadingCallback(() => AddLateInitialEffects());
        AddEarlyInitialEffects();
        ApplyWorldFieldModifiers();
        AddDifficultyEarlyModifiers();
      }

      // Runs on every load so the reactive flags match the owner collections, whether they were
      // just filled or restored with the state.
      PrepareInitialValues();

      return base.OnLoading();
    }

    void PrepareInitialValues() {
      GladeInfo.Value = Effects.gladeInfoOwners.Count > 0;
      DangerousGladeInfo.Value = Effects.dangerousGladeInfoBlocksOwners.Count == 0;
      IsHearthSacrificeBlocked.Value = Effects.hearthSacrificeBlockOwners.Count > 0;
      IsVillagerDeathEffectBlocked.Value = Effects.villagerDeathEffectBlockOwners.Count > 0;
    }

    void PrepareInitialLists() {
      // Holds one slot per ReputationChangeSource value. AddBonusReputationFromSourceRate and
      // GetReputationFromSource index it by casting the source to int, so this array must exist
      // before either is called.
      Effects.bonusReputationFromSourceRates = new float[Enum.GetValues(typeof(ReputationChangeSource)).Length];
    }

    /// <summary>All field world effects should be applied during script loading; before VFX, so modifiers well be handled properly</summary>
    public void ApplyWorldFieldModifiers() {
      // When the biome is any tutorial, no world condition effects are applied.
      if (Serviceable.TutorialService.IsAnyTutorial(Serviceable.Biome))
        return;

      foreach (string effect in Serviceable.StateService.Conditions.earlyEffects) {
        // Applied with EffectContextType.None, while the other initial effects use the
        // parameterless Apply.
        Serviceable.Settings
          .GetEffect(effect)
          .Apply(EffectContextType.None);
      }
    }

    void AddDifficultyEarlyModifiers() {
      // Custom games skip difficulty modifiers here, in AddLateInitialEffects and in the modifier
      // part of GetAllConditions.
      if (Serviceable.ConditionsService.IsCustomGame()) {
        return;
      }
      
      foreach (AscensionModifierModel modifier in Serviceable.BiomeService.Difficulty.modifiers) {
        // Outside custom games, isEarlyEffect splits the modifiers between this pass and the late
        // pass, so each modifier is consumed in exactly one of them.
        if (modifier.isEarlyEffect) {
          modifier.effect.ConsumeAsNonPerk();
        }
      }
    }

    void AddEarlyInitialEffects() {
      foreach (EffectModel effect in Serviceable.Biome.earlyEffects) {
        effect.Apply();
      }
    }

    /// <summary>
    /// Runs through the loading callback registered in OnLoading, after the early effects. The
    /// order is: biome effects, the cycle's active event effects, embark effects, late game
    /// conditions, non-early difficulty modifiers, then the blight starting effects.
    /// </summary>
    void AddLateInitialEffects() {
      foreach (EffectModel effect in Serviceable.Biome.effects) {
        effect.Apply();
      }
      // World-state and meta-state entries are effect names resolved through Settings.GetEffect,
      // while the biome lists already hold models.
      foreach (var effect in Serviceable.WorldStateService.Cycle.activeEventsEffects) {
        Serviceable.Settings
          .GetEffect(effect)
          .Apply();
      }
      foreach (var effect in Serviceable.MetaStateService.GameConditions.embarkEffects) {
        Serviceable.Settings
          .GetEffect(effect)
          .Apply();
      }
      foreach (string effect in Serviceable.MetaStateService.GameConditions.lateEffects) {
        Serviceable.Settings
          .GetEffect(effect)
          .Apply();
      }

      if (!Serviceable.ConditionsService.IsCustomGame()) {
        foreach (AscensionModifierModel modifier in Serviceable.BiomeService.Difficulty.modifiers) {
          if(!modifier.isEarlyEffect)
            modifier.effect.ConsumeAsNonPerk();
        }
      }
      // Blight starting effects need both an active blight and a biome that is not a tutorial.
      if (Serviceable.ConditionsService.IsBlightActive() && !Serviceable.TutorialService.IsAnyTutorial(Serviceable.Biome)) {
        foreach (EffectModel effect in Serviceable.Settings.blightConfig.initialEffects) {
          effect.Apply();
        }
      }
    }

    /// <summary>
    /// Builds the displayed condition list. Condition and active-event names are resolved to models
    /// and biome effects are added. That part is ordered by IsPositive, so negative effects come
    /// first (false sorts before true), and the stable OrderBy keeps the original order inside each
    /// group. Shown difficulty modifiers are appended after the sort, unsorted, and only outside
    /// custom games.
    /// </summary>
    public IEnumerable<EffectModel> GetAllConditions() {
      return Serviceable.StateService.Conditions.earlyEffects
              .Concat(Serviceable.StateService.Conditions.lateEffects)
              .Concat(Serviceable.WorldStateService.Cycle.activeEventsEffects)
              .Select(e => Serviceable.Settings.GetEffect(e))
              .Concat(Serviceable.Biome.effects)
              .Concat(Serviceable.Biome.earlyEffects)
              .OrderBy(e => e.IsPositive)
              .Concat(Serviceable.BiomeService.Difficulty.modifiers
                        .Where(e => e.isShown && !Serviceable.ConditionsService.IsCustomGame())
                        .Select(e => e.effect));
    }

    /// <summary>
    /// Creates the entry at 0 on first use and then adds, so repeated grants accumulate and
    /// negative amounts reduce the bonus.
    /// </summary>
    public void GrantRawGoodProduction(string goodName, int amount) {
      if (!Effects.rawGoodsProductionBonus.ContainsKey(goodName))
        Effects.rawGoodsProductionBonus.Add(goodName, 0);
      Effects.rawGoodsProductionBonus[goodName] += amount;
    }

    /// <summary>
    /// The production getters below pass their arguments through to this calculator unchanged.
    /// </summary>
    ProductionCalculator productionCalculator = new ProductionCalculator();
    public Good GetProduction(Building building, Good baseProduction) {
      return productionCalculator.GetResult(building, baseProduction);
    }
    public Good GetProduction(Building building, Good baseProduction, RecipeModel recipe, bool isExtra = false) {
      return productionCalculator.GetResult(building, baseProduction, recipe, isExtra);
    }
    public int GetProductionMultiplier(Building building, Villager villager, float extraChance = 0) {
      return productionCalculator.GetProductionMultiplier(building, villager, extraChance);
    }


    /// <summary>
    /// Same accumulate-from-zero pattern as GrantRawGoodProduction, keyed by building name; the
    /// extra-production and recipe-tag variants below follow it too.
    /// </summary>
    public void GrantBuildingPercentageProduction(string building, float amount) {
      if (!Effects.buildingPercentageProductionBonus.ContainsKey(building))
        Effects.buildingPercentageProductionBonus.Add(building, 0);
      Effects.buildingPercentageProductionBonus[building] += amount;
    }

    public void GrantBuildingExtraPercentageProduction(string building, float amount) {
      if (!Effects.buildingPercentageExtraProductionBonus.ContainsKey(building))
        Effects.buildingPercentageExtraProductionBonus.Add(building, 0);
      Effects.buildingPercentageExtraProductionBonus[building] += amount;
    }

    public void GrantRecipesTagPercentageProduction(string recipesTag, float amount) {
      if (!Effects.recipesTagsPercentageProductionBonus.ContainsKey(recipesTag))
        Effects.recipesTagsPercentageProductionBonus.Add(recipesTag, 0);
      Effects.recipesTagsPercentageProductionBonus[recipesTag] += amount;
    }

    public void GrantRecipesTagProductionRate(string recipesTag, float amount) {
      if (!Effects.recipesTagsProductionRateBonus.ContainsKey(recipesTag))
        Effects.recipesTagsProductionRateBonus.Add(recipesTag, 0);
      Effects.recipesTagsProductionRateBonus[recipesTag] += amount;
    }

    /// <summary>
    /// Read back by GetProfessionsBonusCapacity, which serves both villagers and carts.
    /// </summary>
    public void GrantProfessionCapacity(string profession, int amount) {
      Effects.professionsBonusCapacity.Change(profession, amount);
    }

    public void GrantProfessionSpeed(string profession, float amount) {
      Effects.professionsBonusSpeed.Change(profession, amount);
    }

    /// <summary>
    /// Sums the parts with no clamp: profession base, run-wide and meta global bonuses, the
    /// profession bonus and the workplace upgrade bonus. Example: MaxCapacity 2, global 1, meta 0,
    /// profession 1 and upgrade 1 give 5.
    /// </summary>
    public int GetVillagerCapacity(Villager villager) {
      return villager.professionModel.MaxCapacity
            + Effects.globalBonusCapacity
            + MetaPerks.globalCapacityBonus
            + GetProfessionsBonusCapacity(villager.Profession)
            + GetWorkplaceBonusCapacity(villager);
    }
    /// <summary>
    /// Mirrors GetVillagerCapacity, using the cart model's base capacity and the profession of the
    /// cart's workplace. The cart must have a workplace, since both that lookup and the upgrade
    /// read go through it.
    /// </summary>
    public int GetCartCapacity(Cart cart) {
      return cart.model.baseCapacity
            + Effects.globalBonusCapacity
            + MetaPerks.globalCapacityBonus
            + GetProfessionsBonusCapacity(cart.GetWorkplaceProfession().Name)
            + GetWorkplaceBonusCapacity(cart);
    }

    /// <summary>
    /// Villagers without a workplace, or whose workplace has no upgrades, get 0, so UpgradableState
    /// is only read when it applies.
    /// </summary>
    int GetWorkplaceBonusCapacity(Villager villager) {
      if (!villager.HasWorkplace())
        return 0;
      if (!villager.GetWorkplace().HasUpgrades)
        return 0;
      return villager.GetWorkplace().UpgradableState.workersExtraCapacity;
    }

    int GetProfessionsBonusCapacity(string profession) {
      return Effects.professionsBonusCapacity.GetSafe(profession);
    }

    /// <summary>
    /// Reads UpgradableState directly, so the cart's workplace must have one.
    /// </summary>
    int GetWorkplaceBonusCapacity(Cart cart) {
      return cart.GetWorkplace().UpgradableState.workersExtraCapacity;
    }

    /// <summary>
    /// Adds to the global storage bonus shared by all buildings and publishes the delta.
    /// </summary>
    public void GrantBuildingsStorageGlobalCapacity(int amount) {
      Effects.globalStoragesBonusCapacity += amount;
      OnBuildingsStorageGlobalCapacityChanged.OnNext(amount);
    }

    /// <summary>
    /// Per-building bonus; the event carries the building name and the delta so listeners can
    /// update only that building.
    /// </summary>
    public void GrantBuildingStorageCapacity(string building, int amount) {
      Effects.buildingRawStorageBonus.Change(building, amount);
      OnBuildingStorageCapacityChanged.OnNext(new EffectEvent(building, amount));
    }

    /// <summary>
    /// Returns only the bonus, not a full capacity: the sum of the meta, run-wide global and
    /// per-building storage bonuses, with no clamp.
    /// </summary>
    public int GetBuildingStorageCapacity(string building) {
      return MetaPerks.globalBuildingStorageBonus
            + Effects.globalStoragesBonusCapacity
            + Effects.buildingRawStorageBonus.GetSafe(building);
    }

    public void GrantBuildingProductionRate(string building, float amount) {
      Effects.buildingPercentageProductionRateBonus.Change(building, amount);
    }

    /// <summary>Contains effects bonus, upgrades</summary>
    public float GetBuildingProductionTime(Building building, RecipeModel recipe, float rawTime) {
      // Divides the raw time by the clamped rate. Example: rawTime 30 at rate 1.5 gives 20, and a
      // rate below 1 lengthens the time.
      return rawTime * (1f / GetBuildingProductionRate(building, recipe));
    }

    public float GetBuildingProductionPreviewTime(BuildingModel buildingModel, RecipeModel recipe, float rawTime) {
      return rawTime * (1f / GetBuildingProductionPreviewRate(buildingModel, recipe));
    }

    /// <summary>
    /// Adds the building's upgrade bonus on top of the already clamped effect rate, then clamps
    /// again. Upgrades can lift the rate above the effect-only value but not past
    /// maxProductionSpeed. Example: raw 1.5 plus upgrade 0.25 gives 1.75 if that is within bounds.
    /// </summary>
    public float GetBuildingProductionRate(Building building, RecipeModel recipe) {
      return Mathf.Clamp(
          GetBuildingRawProductionRate(building.BuildingModel, recipe)
          + GetInternalProductionRate(building),
          PerksConfig.minProductionSpeed,
          PerksConfig.maxProductionSpeed
      );
    }

    /// <summary>Contains only raw production bonuses from effect. Limits enforced</summary>
    public float GetBuildingRawProductionRate(BuildingModel buildingModel, RecipeModel recipe) {
      // Starts from a base rate of 1 and adds each bonus. Example: building 0.2, recipe tags 0.15,
      // global 0.1 and meta 0.05 give 1.5 before clamping to the configured speed range.
      return Mathf.Clamp(
        + 1
        + Effects.buildingPercentageProductionRateBonus.GetSafe(buildingModel.Name)
        + GetRecipeProductionRateBonus(recipe)
        + Effects.globalProductionRateBonus
        + MetaPerks.globalProductionSpeedBonusRate,
        PerksConfig.minProductionSpeed,
        PerksConfig.maxProductionSpeed
      );
    }

    /// <summary>Contains only raw production bonuses from effect for preview</summary>
    public float GetBuildingProductionPreviewRate(BuildingModel buildingModel, RecipeModel recipe) {
      // Takes a building model because no placed building exists yet, so upgrade bonuses are not
      // included.
      return Mathf.Clamp(
        + GetBuildingRawProductionRate(buildingModel, recipe),
        PerksConfig.minProductionSpeed,
        PerksConfig.maxProductionSpeed
      );
    }
    float GetInternalProductionRate(Building building) {
      // A building without upgrade state contributes no bonus.
      if (building.UpgradableState == null)
        return 0f;
      return building.UpgradableState.productionRateBonus;
    }

    /// <summary>
    /// A null recipe yields 0, and a recipe yields the sum of its tags' bonuses; tags with no entry
    /// add 0.
    /// </summary>
    float GetRecipeProductionRateBonus(RecipeModel recipe) {
      if (recipe == null)
        return 0f;
      float sum = 0f;
      foreach (var tag in recipe.tags) {
        sum += GetRecipeTagProductionRateBonus(tag.Name);
      }
      return sum;
    }

    /// <summary>
    /// Reads without inserting, so asking about a tag never creates an entry.
    /// </summary>
    float GetRecipeTagProductionRateBonus(string tag) {
      if (!Effects.recipesTagsProductionRateBonus.ContainsKey(tag))
        return 0f;
      return Effects.recipesTagsProductionRateBonus[tag];
    }

    /// <summary>
    /// Run-wide bonus that GetTradeRoutesAmount adds to the meta limit.
    /// </summary>
    public void GrantTradeRoutesAmount(int amount) {
      Effects.bonusTradeRoutes += amount;
    }

    public void GrantNewcomersBonus(int amount) {
      Effects.newcomersBonus += amount;
    }

    /// <summary>
    /// A missing race starts at 0 through the indexer rather than Add; GetNewcomersRaceBonus reads
    /// the value back.
    /// </summary>
    public void GrantNewcomersRaceBonus(string race, int amount) {
      if (!Effects.newcomersRaceBonus.ContainsKey(race))
        Effects.newcomersRaceBonus[race] = 0;
      Effects.newcomersRaceBonus[race] += amount;
    }

    /// <summary>
    /// Read as a ratio in GetGrassAmount, where a stored ratio of exactly 0 disables grass
    /// entirely.
    /// </summary>
    public void GrantGrassAmount(float amount) {
      Effects.grassAmountRatio += amount;
    }

    /// <summary>
    /// Each source must name an ExtraGladeEffectModel, because GetExtraGlades casts every entry to
    /// that type.
    /// </summary>
    public void GrantExtraGlade(string source) {
      Effects.extraGladesEffects.Add(source);
    }

    /// <summary>
    /// Floors at 1, so a zero or negative stored multiplier still counts as normal hunger.
    /// </summary>
    public int GetHungerMultiplier() {
      return Mathf.Max(1, Effects.hungerMultiplier);
    }

    /// <summary>
    /// A stored ratio of exactly 0 returns 0 before the meta bonus is added, so meta grass bonuses
    /// only scale grass that already exists. Example: base 10, ratio 1.2 and meta 0.1 give
    /// round(13) = 13.
    /// </summary>
    public int GetGrassAmount(int baseAmount) {
      if (Effects.grassAmountRatio == 0)
        return 0;
      return Mathf.RoundToInt(baseAmount * (Effects.grassAmountRatio + Serviceable.MetaStateService.Perks.grassAmountBonusRatio));
    }

    /// <summary>
    /// The season's rate is clamped before scaling. Example: base 120 with a clamped rate of 1.25
    /// gives 150.
    /// </summary>
    public float GetSeasonLenght(Season season, float baseTime) {
      return baseTime * Mathf.Clamp(GetSeasonLenghtRate(season), PerksConfig.minSeasonLengthRate, PerksConfig.maxSeasonLengthRate);
    }

    /// <summary>
    /// Only the three seasons are mapped; any other value throws, as it does in GrantSeasonLength.
    /// </summary>
    float GetSeasonLenghtRate(Season season) {
      return season switch {
        Season.Drizzle => Effects.drizzleLength,
        Season.Clearance => Effects.clearanceleLength,
        Season.Storm => Effects.stormLength,
        _ => throw new NotImplementedException(season.ToString()),
      };
    }

    public void GrantSeasonLength(Season season, float amount) {
      switch (season) {
        case Season.Drizzle:
          Effects.drizzleLength += amount;
          break;
        case Season.Clearance:
          Effects.clearanceleLength += amount;
          break;
        case Season.Storm:
          Effects.stormLength += amount;
          break;
        default:
          throw new NotImplementedException(season.ToString());
      }
    }

    /// <summary>
    /// Multiplies the base speed, the actor's own factor, the global effect plus meta rate, the
    /// given road factor and either the road or offroad factor, then clamps the product to the
    /// absolute speed bounds. Example: 2 × 1 × 1.1 × 1 × 1.2 = 2.64 before clamping.
    /// </summary>
    public float GetActorSpeed(Actor actor, bool onRoad, float roadFactor) {
      return Mathf.Clamp(
        actor.BaseSpeed
        * actor.GetSpeedFactor()
        * (Effects.globalSpeedFactor + MetaPerks.globalSpeedBonusRate)
        * roadFactor
        * (onRoad ? Effects.roadsSpeedFactor : Effects.offroadSpeedFacotr),
        PerksConfig.minVillagerAbsoluteSpeed,
        PerksConfig.maxVillagerAbsoluteSpeed);
    }

    /// <summary>
    /// Adds the run-wide rate to the villager's own perk rate, clamps the sum, and uses it to scale
    /// the configured needs consumption time.
    /// </summary>
    public float GetVillagerBreakTime(Villager villager) {
      return Serviceable.Settings.NeedsConsumptionTime
            * Mathf.Clamp(Effects.villagersBreakTimeRate + villager.state.perks.bonusBreakTimeRate,
                          PerksConfig.minVillagerBreakTimeRate,
                          PerksConfig.maxVillagerBreakTimeRate);
    }

    /// <summary>
    /// Floors at 0, so negative bonuses can remove routes down to none but not below.
    /// </summary>
    public int GetTradeRoutesAmount() {
      return Mathf.Max(0, Serviceable.MetaPerksService.GetMetaTradeRoutesLimit() + Effects.bonusTradeRoutes);
    }

    /// <summary>
    /// Small and large deposits add their own run bonus to the meta bonus; any other deposit type
    /// gets only the meta bonus.
    /// </summary>
    public int GetRawDepositsChargesBonus(DepositType size) {

      var metaCharges = MetaPerks.rawDepositsChargesBonus;
      switch (size) {
        case DepositType.Small:
          return Effects.smallDepositsChargesBonus + metaCharges;
        case DepositType.Large:
          return Effects.largeDepositsChargesBonus + metaCharges;
        default:
          return metaCharges;
      }
    }

    public int GetNewcomersBonus() {
      return Effects.newcomersBonus;
    }

    public int GetNewcomersRaceBonus(string race) {
      if (!Effects.newcomersRaceBonus.ContainsKey(race))
        return 0;
      return Effects.newcomersRaceBonus[race];
    }

    /// <summary>
    /// Owners let several effects grant the info independently; the flag stays true while any owner
    /// is left in the collection.
    /// </summary>
    public void GrantGladeInfo(string owner) {
      Effects.gladeInfoOwners.Add(owner);
      GladeInfo.Value = Effects.gladeInfoOwners.Count > 0;
    }

    public void RemoveGladeInfo(string owner) {
      Effects.gladeInfoOwners.Remove(owner);
      GladeInfo.Value = Effects.gladeInfoOwners.Count > 0;
    }

    /// <summary>
    /// Resolves each stored source to its effect and takes its glade; a source naming another
    /// effect type makes the cast throw.
    /// </summary>
    public GladeLevel[] GetExtraGlades() {
      return Effects.extraGladesEffects
                          .Select(name => ((ExtraGladeEffectModel)Serviceable.Settings.GetEffect(name)).glade)
                          .ToArray();
    }

    /// <summary>
    /// Per-good rates accumulate from 0 and are added to the global and meta rates in
    /// GetTraderSellPriceFor.
    /// </summary>
    public void GrantTraderSellPriceRate(string goodName, float amount) {
      if (!Effects.traderSellPriceRates.ContainsKey(goodName))
        Effects.traderSellPriceRates.Add(goodName, 0);
      Effects.traderSellPriceRates[goodName] += amount;
    }

    /// <summary>
    /// Resolves the name through Settings and uses the model overload.
    /// </summary>
    public float GetTraderSellPriceFor(string goodName) {
      return GetTraderSellPriceFor(Serviceable.Settings.GetGood(goodName));
    }

    /// <summary>
    /// Example: global 0.8, meta 0.1 and per-good 0.2 give 1.1. With tradingSellValue 10 and 1.1
    /// inside the configured range, the price is 11.
    /// </summary>
    public float GetTraderSellPriceFor(GoodModel good) {
      var rate = Effects.traderGlobalSellPriceRate + MetaPerks.traderSellPriceBonusRates;
      if (Effects.traderSellPriceRates.ContainsKey(good.Name))
        rate += Effects.traderSellPriceRates[good.Name];

      return good.tradingSellValue * Mathf.Clamp(rate, PerksConfig.minTradingSellValueRate, PerksConfig.maxTradingSellValueRate);
    }

    public void GrantTradersIntervalRate(float amount) {
      Effects.tradersIntervalRate += amount;
    }

    /// <summary>
    /// Sums the run and meta rates, then clamps; this returns a rate, not an interval length.
    /// </summary>
    public float GetTraderIntervalRate() {
      return Mathf.Clamp(Effects.tradersIntervalRate + MetaPerks.tradersIntervalBonusRate,
                         PerksConfig.minTraderIntervalRate,
                         PerksConfig.maxTraderIntervalRate);
    }

    public float GetNewcomersIntervalRate() {
      return Mathf.Clamp(Effects.newcomersIntervalRate,
                         PerksConfig.minNewcomersIntervalRate,
                         PerksConfig.maxNewcomersIntervalRate);
    }

    /// <summary>
    /// Adding a block owner turns DangerousGladeInfo false; it becomes true again only when the
    /// collection empties.
    /// </summary>
    public void BlockDangerousGladesInfo(string owner) {
      Effects.dangerousGladeInfoBlocksOwners.Add(owner);
      DangerousGladeInfo.Value = Effects.dangerousGladeInfoBlocksOwners.Count == 0;
    }

    public void RemoveDangerousGladeInfoBlock(string owner) {
      Effects.dangerousGladeInfoBlocksOwners.Remove(owner);
      DangerousGladeInfo.Value = Effects.dangerousGladeInfoBlocksOwners.Count == 0;
    }

    /// <summary>
    /// Pause blocks have no reactive flag or event; their state is only exposed through
    /// IsPauseBlocked.
    /// </summary>
    public void BlockPause(string owner) {
      Effects.pauseBlockOwners.Add(owner);
    }

    public void RemovePauseBlock(string owner) {
      Effects.pauseBlockOwners.Remove(owner);
    }

    public bool IsPauseBlocked() {
      return Effects.pauseBlockOwners.Count > 0;
    }

    /// <summary>
    /// Hearth sacrifice and villager death-effect blocks keep their reactive flags in step with
    /// their owner collections after each change.
    /// </summary>
    public void BlockHearthSacrifice(string owner) {
      Effects.hearthSacrificeBlockOwners.Add(owner);
      IsHearthSacrificeBlocked.Value = Effects.hearthSacrificeBlockOwners.Count > 0;
    }

    public void RemoveHearthSacrificeBlock(string owner) {
      Effects.hearthSacrificeBlockOwners.Remove(owner);
      IsHearthSacrificeBlocked.Value = Effects.hearthSacrificeBlockOwners.Count > 0;
    }

    public void BlockVillagerDeathEffect(string owner) {
      Effects.villagerDeathEffectBlockOwners.Add(owner);
      IsVillagerDeathEffectBlocked.Value = Effects.villagerDeathEffectBlockOwners.Count > 0;
    }

    public void RemoveVillagerDeathEffectBlock(string owner) {
      Effects.villagerDeathEffectBlockOwners.Remove(owner);
      IsVillagerDeathEffectBlocked.Value = Effects.villagerDeathEffectBlockOwners.Count > 0;
    }

    public void GrantVillagerPerk(string perk) {
      Effects.villagersGlobalPerks.Add(perk);
    }

    public void RemoveVillagerPerk(string perk) {
      Effects.villagersGlobalPerks.Remove(perk);
    }

    /// <summary>
    /// Creates the perk list for a building name on first grant; GetPerksFor returns that list as
    /// is.
    /// </summary>
    public void GrantBuildingPerk(string building, string perk) {
      if (!Effects.buildingsGlobalPerks.ContainsKey(building))
        Effects.buildingsGlobalPerks.Add(building, new List<string>());
      Effects.buildingsGlobalPerks[building].Add(perk);
    }

    /// <summary>
    /// Also creates an empty list when none exists, after which GetPerksFor returns that empty list
    /// instead of null.
    /// </summary>
    public void RemoveBuildingPerk(string building, string perk) {
      if (!Effects.buildingsGlobalPerks.ContainsKey(building))
        Effects.buildingsGlobalPerks.Add(building, new List<string>());
      Effects.buildingsGlobalPerks[building].Remove(perk);
    }

    /// <summary>
    /// Scales the base value by the clamped run ratio; no meta bonus is included.
    /// </summary>
    public float GetResolveToReputationRatio(float baseValue) {
      return baseValue * Mathf.Clamp(Effects.resolveToReputationRatio, PerksConfig.minResolveToReputationRate, PerksConfig.maxResolveToReputationRate);
    }

    public void GrantChanceForExtraConsumption(string needCategory, float amount) {
      Effects.chanceForExtraConsumption.Change(needCategory, amount);
    }

    public void GrantChanceForNoConsumption(string needCategory, float amount) {
      Effects.chanceForNoConsumption.Change(needCategory, amount);
    }

    /// <summary>
    /// Adds the villager's own perk chance to the run bonus for the need category, with no clamp.
    /// </summary>
    public float GetChanceForExtraConsumption(Villager villager, string needCategory) {
      return villager.state.perks.chanceForExtraConsumption
            + Effects.chanceForExtraConsumption.GetSafe(needCategory);
    }

    public float GetChanceForNoConsumption(string needCategory) {
      return Effects.chanceForNoConsumption.GetSafe(needCategory);
    }

    /// <summary>
    /// Floors at 1, so at least one order option is offered even with negative bonuses.
    /// </summary>
    public int GetOrdersOptionsAmount(int baseAmount) {
      return Mathf.Max(1, baseAmount + Effects.bonusOrdersOptions);
    }

    /// <summary>
    /// Floors at 0 instead, so timed orders can be removed entirely.
    /// </summary>
    public int GetTimedOrdersAmount(int baseAmount) {
      return Mathf.Max(0, baseAmount + Effects.bonusTimedOrdersAmount);
    }

    /// <summary>
    /// Adds the run and meta slots to the trader model's base slots, then clamps to the configured
    /// slot range.
    /// </summary>
    public int GetTraderMerchsAmount(TraderModel trader) {
      return Mathf.Clamp(trader.baseMerchandiseAmount + Effects.bonusTraderMerchSlots + MetaPerks.bonusTraderMerchSlots,
                         PerksConfig.minMerchSlots,
                         PerksConfig.maxMerchSlots);
    }

    public float GetFuelRate() {
      return Mathf.Clamp(Effects.fuelConsumptionSpeed + MetaPerks.fuelConsumptionBonusRate,
                         PerksConfig.minFuelConsumptionRate,
                         PerksConfig.maxFuelConsumptionRate);
    }

    /// <summary>
    /// Clamped to the same fuel-consumption limits that GetFuelRate uses.
    /// </summary>
    public float GetHearthSacraficeRate() {
      return Mathf.Clamp(Effects.hearthSacraficeTimeRate + MetaPerks.hearthSacraficeTimeBonusRate,
                         PerksConfig.minFuelConsumptionRate,
                         PerksConfig.maxFuelConsumptionRate);
    }

    public float GetLeavingRate() {
      return Mathf.Clamp(Effects.leavingRate,
                         PerksConfig.minLeavingRate,
                         PerksConfig.maxLeavingRate);
    }

    /// <summary>
    /// Faster fuel rates shorten burning. Example: burningTime 60 at rate 1.5 gives 40.
    /// </summary>
    public float GetBurningTime(GoodModel good) {
      return good.burningTime / GetFuelRate();
    }

    /// <summary>
    /// No clamp is applied to this rate.
    /// </summary>
    public float GetNewcomersGoodsRate() {
      return Effects.newcommersGoodsRate + MetaPerks.newcommersGoodsBonusRate;
    }

    public float GetConstructionRate() {
      return Mathf.Clamp(Effects.constructionSpeed + MetaPerks.constructionSpeedBonusRate,
                         PerksConfig.minConstructionSpeedRate,
                         PerksConfig.maxConstructionSpeedRate);
    }

    /// <summary>
    /// GetRelicsWorkingRate adds the dangerous-only bonus only for relics whose model is dangerous.
    /// </summary>
    public void GrantRelicsWorkingRate(float amount, bool dangerousOnly) {
      if (dangerousOnly)
        Effects.relicsBonusDangerousWorkingTimeRate += amount;
      else
        Effects.relicsWorkingTimeRate += amount;
    }
    public void GrantRelicsWorkingRate(float amount, LabelModel label) {
      Effects.relicsWorkingTimeRateByLabel.Change(label.Name, amount);
    }

    /// <summary>
    /// Example: baseTime 100 with a total rate of 1.25 inside the configured range gives 80; a
    /// higher rate means shorter work.
    /// </summary>
    public float GetRelicWorkingTime(float baseTime, Relic relic) {
      return baseTime * (1f / Mathf.Clamp(GetRelicsWorkingRate(relic),
                                          PerksConfig.minRelicsWorkingTimeRate,
                                          PerksConfig.maxRelicsWorkingTimeRate));
    }

    /// <summary>
    /// Sums the dangerous bonus when it applies, the relic's own bonus, the run and meta rates, and
    /// the bonus for the relic's label; the caller clamps the total.
    /// </summary>
    float GetRelicsWorkingRate(Relic relic) {
      return (relic.model.IsDangerous ? Effects.relicsBonusDangerousWorkingTimeRate : 0)
            + relic.state.bonusWorkingTimeRate
            + Effects.relicsWorkingTimeRate
            + MetaPerks.relicsWorkingSpeedBonusRate
            + Effects.relicsWorkingTimeRateByLabel.GetSafe(relic.model.label.Name);
    }

    /// <summary>
    /// Adds the run and meta bonuses to the base grace from the biome's reputation settings,
    /// unclamped.
    /// </summary>
    public float GetGracePeriod() {
      return Serviceable.BiomeService.Reputation.baseGracePeriod
            + Effects.bonusGracePeriod
            + MetaPerks.bonusGracePeriod;
    }

    /// <summary>
    /// Publishes the delta, not the new rate.
    /// </summary>
    public void GrantConstructionCostRate(float amount) {
      Effects.constructionCost += amount;
      OnConstructionCostsChanged.OnNext(amount);
    }

    public float GetConstructionCostRate() {
      return Effects.constructionCost;
    }

    /// <summary>
    /// Clamp01 keeps the refund between 0 and 1 of the cost.
    /// </summary>
    public float GetBuildingRefundRate(float baseRate) {
      return Mathf.Clamp01(baseRate + Effects.bonusBuildingsRefundRate);
    }

    /// <summary>
    /// Publishes true only when this add leaves exactly one owner, which is the first block;
    /// RemoveTradeBlock publishes false when a removal leaves none. Example: block A (true), block
    /// B (nothing), remove A (nothing), remove B (false). The route, order, leaving,
    /// reputation-from-resolve, favoring and consumption-control locks below follow the same
    /// pattern.
    /// </summary>
    public void BlockTrade(string owner) {
      Effects.traderLocks.Add(owner);
      if (Effects.traderLocks.Count == 1)
        Serviceable.GameBlackboardService.OnTraderBlocked.OnNext(true);
    }

    /// <summary>
    /// A removal that leaves the collection empty publishes false, even if the collection was
    /// already empty before the call.
    /// </summary>
    public void RemoveTradeBlock(string owner) {
      Effects.traderLocks.Remove(owner);
      if (Effects.traderLocks.Count == 0)
        Serviceable.GameBlackboardService.OnTraderBlocked.OnNext(false);
    }

    public bool IsTradeBlocked() {
      return Effects.traderLocks.Count > 0;
    }

    public void BlockTradeRoutes(string owner) {
      Effects.routesLocks.Add(owner);
      if (Effects.routesLocks.Count == 1)
        Serviceable.GameBlackboardService.OnRoutesBlocked.OnNext(true);
    }

    public void RemoveTradeRoutesBlock(string owner) {
      Effects.routesLocks.Remove(owner);
      if (Effects.routesLocks.Count == 0)
        Serviceable.GameBlackboardService.OnRoutesBlocked.OnNext(false);
    }

    public bool AreTradeRoutesBlocked() {
      return Effects.routesLocks.Count > 0;
    }

    public void BlockOrders(string owner) {
      Effects.ordersLocks.Add(owner);
      if (Effects.ordersLocks.Count == 1)
        Serviceable.GameBlackboardService.OnOrdersBlocked.OnNext(true);
    }

    public void RemoveOrdersBlock(string owner) {
      Effects.ordersLocks.Remove(owner);
      if (Effects.ordersLocks.Count == 0)
        Serviceable.GameBlackboardService.OnOrdersBlocked.OnNext(false);
    }

    public bool AreOrdersBlocked() {
      return Effects.ordersLocks.Count > 0;
    }

    public void BlockLeaving(string owner) {
      Effects.leavingLocks.Add(owner);
      if (Effects.leavingLocks.Count == 1)
        Serviceable.GameBlackboardService.OnLeavingBlocked.OnNext(true);
    }

    public void RemoveLeavingBlock(string owner) {
      Effects.leavingLocks.Remove(owner);
      if (Effects.leavingLocks.Count == 0)
        Serviceable.GameBlackboardService.OnLeavingBlocked.OnNext(false);
    }

    public bool IsLeavingBlocked() {
      return Effects.leavingLocks.Count > 0;
    }

    public void BlockReputationFromResolve(string owner) {
      Effects.reputationFromResolveLocks.Add(owner);
      if (Effects.reputationFromResolveLocks.Count == 1)
        Serviceable.GameBlackboardService.OnReputationFromResolveBlocked.OnNext(true);
    }

    public void RemoveReputationFromResolveBlock(string owner) {
      Effects.reputationFromResolveLocks.Remove(owner);
      if (Effects.reputationFromResolveLocks.Count == 0)
        Serviceable.GameBlackboardService.OnReputationFromResolveBlocked.OnNext(false);
    }

    public bool IsReputationFromResolveBlocked() {
      return Effects.reputationFromResolveLocks.Count > 0;
    }

    public void BlockFavoring(string owner) {
      Effects.favoringLocks.Add(owner);
      if (Effects.favoringLocks.Count == 1)
        Serviceable.GameBlackboardService.OnFavoringBlocked.OnNext(true);
    }

    public void RemoveFavoringBlock(string owner) {
      Effects.favoringLocks.Remove(owner);
      if (Effects.favoringLocks.Count == 0)
        Serviceable.GameBlackboardService.OnFavoringBlocked.OnNext(false);
    }

    public bool IsFavoringBlocked() {
      return Effects.favoringLocks.Count > 0;
    }

    public void BlockConsumptionControl(string owner) {
      Effects.consumptionControlLocks.Add(owner);
      if (Effects.consumptionControlLocks.Count == 1)
        Serviceable.GameBlackboardService.OnConsumptionControlBlocked.OnNext(true);
    }

    public void RemoveConsumptionControlBlock(string owner) {
      Effects.consumptionControlLocks.Remove(owner);
      if (Effects.consumptionControlLocks.Count == 0)
        Serviceable.GameBlackboardService.OnConsumptionControlBlocked.OnNext(false);
    }

    public bool IsConsumptionControlBlocked() {
      return Effects.consumptionControlLocks.Count > 0;
    }

    /// <summary>
    /// Moving locks, all-buildings-moving enablers and trader attack penalty locks publish nothing;
    /// their state is only read through the matching Is or Are method.
    /// </summary>
    public void BlockBuildingsMoving(string owner) {
      Effects.movingBuildingsLocks.Add(owner);
    }

    public void RemoveBuildingsMovingBlock(string owner) {
      Effects.movingBuildingsLocks.Remove(owner);
    }

    public bool IsMovingBuildingsBlocked() {
      return Effects.movingBuildingsLocks.Count > 0;
    }

    /// <summary>
    /// Kept apart from movingBuildingsLocks; neither query looks at the other collection.
    /// </summary>
    public void EnableAllBuildingsMoving(string owner) {
      Effects.movingAllBuildingsEnablers.Add(owner);
    }

    public void RemoveAllBuildingsMovingEnabler(string owner) {
      Effects.movingAllBuildingsEnablers.Remove(owner);
    }

    public bool IsMovingAllBuildingsEnabled() {
      return Effects.movingAllBuildingsEnablers.Count > 0;
    }

    public void BlockTraderAttackPenalties(string owner) {
      Effects.traderAttackPenaltiesLocks.Add(owner);
    }

    public void RemoveTraderAttackPenaltiesBlock(string owner) {
      Effects.traderAttackPenaltiesLocks.Remove(owner);
    }

    public bool AreTraderAttackPenaltiesBlocked() {
      return Effects.traderAttackPenaltiesLocks.Count > 0;
    }

    public void GrantTradeRoutesSpeed(float amount) {
      Effects.tradeRoutesSpeed += amount;
    }

    /// <summary>
    /// Configured bounds clamp the speed, and GetTradeRoutesTravelTime relies on the result.
    /// </summary>
    public float GetTradeRoutesSpeed() {
      return Mathf.Clamp(Effects.tradeRoutesSpeed,
                         PerksConfig.minTradeRoutesSpeed,
                         PerksConfig.maxTradeRoutesSpeed);
    }

    /// <summary>
    /// A speed at or below 0 returns float.MaxValue instead of dividing. Example: baseTime 60 at
    /// speed 1.5 gives 40.
    /// </summary>
    public float GetTradeRoutesTravelTime(float baseTime) {
      if (GetTradeRoutesSpeed() <= 0)
        return float.MaxValue;
      return baseTime / GetTradeRoutesSpeed();
    }

    /// <summary>
    /// Keyed by house model name; the global and per-model bonuses both feed the two
    /// GetHouseCapacity overloads.
    /// </summary>
    public void GrantHousesCapacity(int amount, HouseModel house) {
      Effects.housesBonusCapacity.Change(house.Name, amount);
    }

    public void GrantGlobalHousesCapacity(int amount) {
      Effects.globalHousesBonusCapacity += amount;
    }

    /// <summary>
    /// For a placed house, the house's own state bonus is added as well. The model overload below
    /// omits it, so the two can differ for the same model.
    /// </summary>
    public int GetHouseCapacity(House house) {
      return Mathf.Clamp(
          house.model.housingPlaces
          + house.state.bonusCapacity
          + Effects.globalHousesBonusCapacity
          + Effects.housesBonusCapacity.GetSafe(house.ModelName),
          PerksConfig.minHousesSlots,
          PerksConfig.maxHousesSlots);
    }

    public int GetHouseCapacity(HouseModel house) {
      return Mathf.Clamp(
          house.housingPlaces
          + Effects.globalHousesBonusCapacity
          + Effects.housesBonusCapacity.GetSafe(house.Name),
          PerksConfig.minHousesSlots,
          PerksConfig.maxHousesSlots);
    }

    /// <summary>
    /// Floors at 1, so the hearth's maximum HP is at least one.
    /// </summary>
    public int GetHearthMaxHP() {
      return Mathf.Max(1, Serviceable.Settings.blightConfig.hearthBaseHP + Effects.hearthBonusHP);
    }

    /// <summary>
    /// Adds the flat bonus to the caller's base range, then clamps.
    /// </summary>
    public float GetHearthRange(float baseRange) {
      return Mathf.Clamp(
          baseRange + Effects.bonusHearthRange,
          PerksConfig.minHearthRange,
          PerksConfig.maxHearthRange);
    }

    public float GetProfessionBonusSpeed(string profession) {
      return Effects.professionsBonusSpeed.GetSafe(profession);
    }

    /// <summary>
    /// Mirrors GrantRelicsWorkingRate: GetRelicExtraRewardsChance applies the dangerous-only chance
    /// only to dangerous relics.
    /// </summary>
    public void GrantRelicsExtraRewardsChance(float amount, bool dangerousOnly) {
      if (dangerousOnly)
        Effects.relicsDangerousExtraRewardsChance += amount;
      else
        Effects.relicsExtraRewardsChance += amount;
    }

    public void GrantRelicsExtraRewardsChance(float amount, LabelModel relicLabel) {
      Effects.relicsExtraRewardsChanceBonusByLabel.Change(relicLabel.Name, amount);
    }

    /// <summary>
    /// Floors at 0 but has no upper clamp, so the result can exceed 1.
    /// </summary>
    public float GetRelicExtraRewardsChance(Relic relic) {
      return Mathf.Max(0,
        (relic.model.IsDangerous ? Effects.relicsDangerousExtraRewardsChance : 0)
        + Effects.relicsExtraRewardsChance
        + Effects.relicsExtraRewardsChanceBonusByLabel.GetSafe(relic.model.label.Name));
    }

    /// <summary>
    /// Returns a new Good with the flat bonus added and the amount floored at 0; the Good passed in
    /// is only read.
    /// </summary>
    public Good GetTradeRoutesRewards(Good baseReward) {
      return new Good(baseReward.name, Mathf.Max(0, baseReward.amount + Effects.bonusTradeRoutesRewards));
    }

    public Good GetTradeRoutesFuel(Good baseFuel) {
      return new Good(baseFuel.name, Mathf.Max(0, baseFuel.amount + Effects.bonusTradeRoutesFuel));
    }

    /// <summary>
    /// Scales the conditions' footprint rate by 1 plus the bonus. Example: a bonus of -0.25 gives
    /// 75% of the footprint, and a bonus below -1 is floored to 0.
    /// </summary>
    public float GetBlightRate() {
      return Mathf.Max(0f, Serviceable.ConditionsService.GetBlightFootprintRate() * (1f + Effects.globalBlightRateBonus));
    }

    /// <summary>
    /// Multiplies the configured base corruption per cyst, the conditions' corruption rate and 1
    /// plus the hearth corruption bonus, then clamps to the configured range.
    /// </summary>
    public float GetCorruptionPerCyst() {
      return Mathf.Clamp(
          Serviceable.Settings.blightConfig.corruptioPerCystPerSecond
          * Serviceable.ConditionsService.GetBlightCoruptionRate()
          * (1f + Effects.bonusHearthCorruptionRate),
          PerksConfig.minCorruptionPerCystPerSecond,
          PerksConfig.maxCorruptionPerCystPerSecond);
    }

    public float GetCystBurningTime(float baseTime) {
      return Mathf.Max(0, baseTime + Effects.bonusCystBurningTime);
    }

    public float GetResolveNegativeChangePerSec(float baseValue) {
      return Mathf.Max(0, baseValue * Effects.resolveNegativeChangeRate);
    }

    public float GetEnginesBlightRate() {
      return Mathf.Max(0f, Effects.enginesBlightRate);
    }

    /// <summary>
    /// Divides the configured water per cyst by the blight rate times the engine rate. When that
    /// product is 0, it returns int.MaxValue instead of dividing. Example: waterPerCyst 20 and a
    /// product of 0.8 give 25.
    /// </summary>
    public int GetWaterPerCyst() {
      var blight = GetBlightRate() * GetEnginesBlightRate();
      if (blight <= 0f)
        return int.MaxValue;
      return Mathf.RoundToInt(Serviceable.Settings.rainpunkConfig.waterPerCyst / blight);
    }

    /// <summary>
    /// Publishes the new total, so subscribers can show it directly.
    /// </summary>
    public void GrantWildcardPick(int amount) {
      Effects.wildcardPicks += amount;
      WildcardPicksChanged.OnNext(Effects.wildcardPicks);
    }

    public int GetWildcardPicksLeft() {
      return Effects.wildcardPicks;
    }

    /// <summary>
    /// Adds a flat bonus with no bounds, so the result can be negative.
    /// </summary>
    public int GetCorruptionPerRemovedCyst(int baseValue) {
      return baseValue + Effects.bonusCorruptionPerRemovedCyst;
    }

    public void BlockSeasonChange(string owner) {
      Effects.seasonChangeLocks.Add(owner);
    }

    public void RemoveSeasonChangeBlock(string owner) {
      Effects.seasonChangeLocks.Remove(owner);
    }

    public bool IsSeasonChangeBlocked() {
      return Effects.seasonChangeLocks.Count > 0;
    }

    public bool IsAltarActive() {
      return Effects.altarActive;
    }

    /// <summary>
    /// Floors at 1, so a recipe allows at least one stack.
    /// </summary>
    public int GetMaxStacksFor(HearthSacrificeRecipe recipe) {
      return Mathf.Max(1, recipe.maxLevel + Effects.bonusSacrificeStacks);
    }

    public bool CanSaveVillager() {
      return villagerEffectsHelper.CanSaveVillager();
    }

    public void SaveVillager(Villager villager, VillagerLossType lossType, string reasonKey) {
      villagerEffectsHelper.SaveVillager(villager, lossType, reasonKey);
    }

    /// <summary>
    /// Removes duplicate names, maps each to a display name and joins them with a comma and space.
    /// Example: [a, b, a] gives the names of a and b, separated once. An empty list gives an empty
    /// string.
    /// </summary>
    public string GetEffectsDisplayList(List<string> effects) {
      StringBuilder sb = new StringBuilder();
      var distinctEffects = effects.Distinct().ToList();
      foreach (var effect in distinctEffects) {
        sb.Append(GetBlockingEffectDisplayName(effect));
        if (effect != distinctEffects.Last())
          sb.Append(", ");

      }
      return sb.ToString();
    }

    /// <summary>
    /// Unknown effects, or effects whose display key is none, fall back to the generic Other text.
    /// </summary>
    string GetBlockingEffectDisplayName(string effectName) {
      EffectModel effect = Serviceable.Settings.GetEffect(effectName);
      if (effect != null && effect.DisplayNameKey.IsNotNone())
        return effect.DisplayName;
      else
        return GetText(Texts.Other);

    }

    /// <summary>
    /// Positive and negative seasonal effects keep separate offsets; the event carries only the
    /// delta, not which side changed.
    /// </summary>
    public void ChangeSeasonalEffectsMinHostility(int change, bool positiveEffects) {
      if (positiveEffects)
        Effects.positiveSeasonalEffectsMinHostilityChange += change;
      else
        Effects.negativeSeasonalEffectsMinHostilityChange += change;
      OnSeasonalEffectsMinHostilityChanged.OnNext(change);
    }
    /// <summary>
    /// Floors at 1, so each reputation point still raises the threshold.
    /// </summary>
    public float GetReputationTresholdIncreasePerReputation(RaceModel race) {
      return Mathf.Max(1, race.reputationTresholdIncreasePerReputation + Effects.bonusGlobalReputationTresholdIncrease);
    }

    /// <summary>
    /// Returns null, not an empty list, for a building with no entry, so callers must check for it.
    /// </summary>
    public List<string> GetPerksFor(BuildingModel building) {
      if (!Effects.buildingsGlobalPerks.ContainsKey(building.Name))
        return null;
      return Effects.buildingsGlobalPerks[building.Name];
    }

    /// <summary>
    /// Stores the delta, then writes the recomputed total into the base resolve of every villager's
    /// matching resolve effect, so effects already on villagers pick up the change. The total is
    /// assigned rather than added, so repeated grants do not compound.
    /// </summary>
    public void GrantBonusResolveFor(ResolveEffectModel model, int change) {
      Effects.resolveEffectsBonusResolve.Change(model.Name, change);
      var newResolve = GetResolveFor(model);
      foreach (var villager in Serviceable.StateService.Actors.villagers) {
        foreach (var resolve in villager.resolveEffects) {
          if (resolve.Key == model.Name) {
            resolve.Value.baseResolve = newResolve;
          }
        }
      }
    }

    public int GetResolveFor(ResolveEffectModel model) {
      return model.resolve
            + Effects.resolveEffectsBonusResolve.GetSafe(model.Name);
    }

    /// <summary>
    /// Uses the x component of the race's threshold vector plus the run bonus for that race name,
    /// then clamps.
    /// </summary>
    public float GetReputationTreshold(RaceModel race) {
      return Mathf.Clamp(race.resolveForReputationTreshold.x
                         + Effects.bonusRacesReputationTreshold.GetSafe(race.Name),
                        PerksConfig.minReputationTreshold,
                        PerksConfig.maxReputationTreshold);
    }

    /// <summary>
    /// Indexes by the enum's int value into the array sized in PrepareInitialLists.
    /// </summary>
    public void AddBonusReputationFromSourceRate(ReputationChangeSource source, float amount) {
      Effects.bonusReputationFromSourceRates[(int)source] += amount;
    }

    /// <summary>
    /// Example: base 2 with a bonus of 0.5 gives 3; a bonus of -1.5 gives -1, which is floored to
    /// 0.
    /// </summary>
    public float GetReputationFromSource(ReputationChangeSource source, float baseAmount) {
      return Mathf.Max(0, baseAmount * (1f + Effects.bonusReputationFromSourceRates[(int)source]));
    }
  }
}
