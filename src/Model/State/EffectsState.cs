/*
 * Records the combined outcome of applied effects as plain fields that other code reads and
 * changes; the class holds no logic. It holds scalar modifiers, per-key modifier tables, timed
 * goods effects that each carry their own next tick, payments owed, and lists of owner names that
 * let several sources hold one lock or enabler at once. Field names are the keys Newtonsoft
 * writes, so renaming one makes older saves lose that value. A field missing from a save keeps its
 * initializer.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // What the effects applied in this game changed: bonuses, rates, locks and their owners.
    // Rates that multiply start at 1, bonuses that add start at 0.
    [Serializable]
    public class EffectsState
    {
        /// <summary>
        /// One PerkState per string key; Dictionary.Add throws on a key that is already present.
        /// </summary>
        public Dictionary<string, PerkState> perks = new Dictionary<string, PerkState>();

        /// <summary>
        /// Each entry keeps its own nextTick, so effects in the same list can come due at different
        /// game times.
        /// </summary>
        public List<TimedGoodsEffectState> goodsPerMin = new List<TimedGoodsEffectState>();
        public List<TimedGoodsEffectState> waterPerMinute = new List<TimedGoodsEffectState>();
        public List<TimedGoodsEffectState> goodsToRemove = new List<TimedGoodsEffectState>();
        /// <summary>
        /// Payments owed, each carrying its own due date as a GameDate.
        /// </summary>
        public List<PaymentState> payments = new List<PaymentState>();
        public List<string> traderAssaultExtraConsequence = new List<string>();
        public List<string> additionalDeathEffects = new List<string>();

        public bool altarActive;

        public int globalBonusCapacity;
        public int globalStoragesBonusCapacity;
        public int bonusTradeRoutes;
        public int newcomersBonus;
        /// <summary>
        /// This is the only int here that starts at 1, the neutral value for a multiplier: a base
        /// of 4 times 1 stays 4, and times 2 it becomes 8.
        /// </summary>
        public int hungerMultiplier = 1;
        public int smallDepositsChargesBonus;
        public int largeDepositsChargesBonus;
        public int bonusOrdersOptions;
        public int bonusTimedOrdersAmount;
        public int bonusTraderMerchSlots;
        public int globalHousesBonusCapacity;
        public int hearthBonusHP;
        public int bonusTradeRoutesRewards;
        public int bonusTradeRoutesFuel;
        public int wildcardPicks;
        public int bonusCorruptionPerRemovedCyst;
        public int bonusSacrificeStacks;
        public int bonusWaterTanksCapacity;
        public int positiveSeasonalEffectsMinHostilityChange;
        public int negativeSeasonalEffectsMinHostilityChange;

        public float globalProductionRateBonus;
        public float globalExtraProductionChanceBonus;
        public float globalNoProductionChanceBonus;
        /// <summary>
        /// A rate of 1 leaves a base unchanged; 0.5 would halve a base length of 60 to 30.
        /// </summary>
        public float grassAmountRatio = 1f;
        public float drizzleLength = 1f;
        public float clearanceleLength = 1f;
        public float stormLength = 1f;
        public float globalSpeedFactor = 1f;
        public float roadsSpeedFactor = 1f;
        public float offroadSpeedFacotr = 1f;
        public float villagersBreakTimeRate = 1f;
        public float traderGlobalSellPriceRate = 1f;
        public float tradersIntervalRate = 1f;
        public float newcomersIntervalRate = 1f;
        public float resolveToReputationRatio = 1f;
        public float fuelConsumptionSpeed = 1f;
        public float hearthSacraficeTimeRate = 1f;
        public float leavingRate = 1f;
        public float newcommersGoodsRate = 1f;
        public float constructionSpeed = 1f;
        public float plantingSpeed = 1f;
        public float harvestingSpeed = 1f;
        /// <summary>
        /// Starts at 0 and is added, while relicsWorkingTimeRate on the next line starts at 1 and
        /// multiplies.
        /// </summary>
        public float relicsBonusDangerousWorkingTimeRate;
        public float relicsWorkingTimeRate = 1f;
        public float bonusGracePeriod;
        /// <summary>
        /// A cost of 10 times 1 stays 10; a rate of 0.8 makes it 8.
        /// </summary>
        public float constructionCost = 1f;
        public float bonusBuildingsRefundRate;
        public float tradeRoutesSpeed = 1f;
        public float bonusHearthRange;
        public float relicsDangerousExtraRewardsChance;
        public float relicsExtraRewardsChance;
        public float globalBlightRateBonus;
        public float bonusHearthCorruptionRate;
        public float bonusCystBurningTime;
        public float resolveNegativeChangeRate = 1f;
        public float enginesBlightRate = 1f;
        public float bonusGlobalReputationTresholdIncrease;
        public float bonusReputationPenaltyPerReputation;

        /// <summary>
        /// This field has no initializer, so unlike every other collection here it is null in a new
        /// state and after loading a save that lacks it. Readers must check for null before
        /// indexing.
        /// </summary>
        public float[] bonusReputationFromSourceRates;

        /// <summary>
        /// Per-key modifiers: int tables hold whole amounts and float tables hold rates or chances,
        /// and each entry applies to its key alone.
        /// </summary>
        public Dictionary<string, int> rawGoodsProductionBonus = new Dictionary<string, int>();
        public Dictionary<string, int> professionsBonusCapacity = new Dictionary<string, int>();
        public Dictionary<string, int> buildingRawStorageBonus = new Dictionary<string, int>();
        public Dictionary<string, int> newcomersRaceBonus = new Dictionary<string, int>();
        public Dictionary<string, int> housesBonusCapacity = new Dictionary<string, int>();
        public Dictionary<string, int> resolveEffectsBonusResolve = new Dictionary<string, int>();
        public Dictionary<string, float> buildingPercentageProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> buildingPercentageExtraProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> recipesTagsPercentageProductionBonus = new Dictionary<string, float>();
        public Dictionary<string, float> recipesTagsProductionRateBonus = new Dictionary<string, float>();
        public Dictionary<string, float> professionsBonusSpeed = new Dictionary<string, float>();
        public Dictionary<string, float> buildingPercentageProductionRateBonus = new Dictionary<string, float>();
        public Dictionary<string, float> traderSellPriceRates = new Dictionary<string, float>();
        public Dictionary<string, float> chanceForExtraConsumption = new Dictionary<string, float>();
        public Dictionary<string, float> chanceForNoConsumption = new Dictionary<string, float>();
        public Dictionary<string, float> relicsWorkingTimeRateByLabel = new Dictionary<string, float>();
        public Dictionary<string, float> relicsExtraRewardsChanceBonusByLabel = new Dictionary<string, float>();
        public Dictionary<string, float> bonusRacesReputationTreshold = new Dictionary<string, float>();
        /// <summary>
        /// Each key owns a separate list of perk names, so a new key needs its list created before
        /// names can be added.
        /// </summary>
        public Dictionary<string, List<string>> buildingsGlobalPerks = new Dictionary<string, List<string>>();

        /// <summary>
        /// Owner lists: each name is one source holding that lock, block or enabler. The same name
        /// can appear more than once, since a List allows duplicates.
        /// </summary>
        public List<string> gladeInfoOwners = new List<string>();
        public List<string> dangerousGladeInfoBlocksOwners = new List<string>();
        public List<string> hearthSacrificeBlockOwners = new List<string>();
        public List<string> villagerDeathEffectBlockOwners = new List<string>();
        public List<string> pauseBlockOwners = new List<string>();
        public List<string> traderLocks = new List<string>();
        public List<string> routesLocks = new List<string>();
        public List<string> ordersLocks = new List<string>();
        public List<string> leavingLocks = new List<string>();
        public List<string> reputationFromResolveLocks = new List<string>();
        public List<string> favoringLocks = new List<string>();
        public List<string> consumptionControlLocks = new List<string>();
        public List<string> movingBuildingsLocks = new List<string>();
        public List<string> movingAllBuildingsEnablers = new List<string>();
        public List<string> traderAttackPenaltiesLocks = new List<string>();
        public List<string> seasonChangeLocks = new List<string>();
        public List<string> villagersGlobalPerks = new List<string>();
        public List<string> villagersFoodPerks = new List<string>();
        /// <summary>
        /// Per-key perk lists, built like buildingsGlobalPerks above.
        /// </summary>
        public Dictionary<string, List<string>> workplacesPerks = new Dictionary<string, List<string>>();
        public List<string> extraGladesEffects = new List<string>();
        public List<string> lockedEffectsTags = new List<string>();
        public List<string> cystsActivators = new List<string>();
        /// <summary>
        /// Starts at 0, as it has no initializer.
        /// </summary>
        public float cystsActivationTime;
        /// <summary>
        /// Int values per name. racesResolveEffects nests a second table under each outer key, so a
        /// lookup needs both keys and the inner table must exist.
        /// </summary>
        public Dictionary<string, int> globalResolveEffects = new Dictionary<string, int>();
        public Dictionary<string, Dictionary<string, int>> racesResolveEffects = new Dictionary<string, Dictionary<string, int>>();
    }
}
