/*
 * Every flag starts false and every number at 0, so a new meta state holds no bonus. Its float
 * rates are added from 0, unlike the EffectsState rates that start at 1.
 */
using System;
using System.Collections.Generic;

namespace Rendania.Model.State
{
    // The lasting bonuses and features that meta rewards granted
    [Serializable]
    public class MetaPerksState
    {
        /// <summary>
        /// Feature switches, each off until set.
        /// </summary>
        public bool consumptionControlEnabled;
        public bool customGameEnabled;
        public bool dailyChallengeEnabled;
        public bool goalsEnabled;
        public bool mainStorageHaulersEnabled;
        public bool mineUpgradesEnabled;
        public bool rainpunkEnabled;
        public bool reputationRewardsRerollEnabled;
        public bool secondaryStorageHaulersEnabled;
        public bool timedOrdersEnabled;
        public bool tradeRoutesEnabled;

        public int unlockedHubs;
        public int bonusPreparationPoints;
        public int bonusTownsVision;

        /// <summary>
        /// Several names here repeat EffectsState fields, such as globalExtraProductionChanceBonus,
        /// yet they are separate values kept in a separate save.
        /// </summary>
        public float bonusEmbarkGoodsAmount;
        public float constructionSpeedBonusRate;
        public float farmingBonusRate;
        public float fuelConsumptionBonusRate;
        public float globalExtraProductionChanceBonus;
        public float globalProductionSpeedBonusRate;
        public float grassAmountBonusRatio;
        public float hearthSacraficeTimeBonusRate;
        public float newcommersGoodsBonusRate;
        public float relicsWorkingSpeedBonusRate;
        public float reputationPenaltyBonusRate;
        public float tradersIntervalBonusRate;
        public float traderMerchandisePriceBonusRates;
        public float traderSellPriceBonusRates;
        public float globalSpeedBonusRate;

        public int globalBuildingStorageBonus;
        public int globalCapacityBonus;
        /// <summary>
        /// This is an int here, while EffectsState's bonusGracePeriod is a float.
        /// </summary>
        public int bonusGracePeriod;
        public int rawDepositsChargesBonus;
        public int bonusReputationRewardsPicks;
        public int bonusSeasonRewardsAmount;
        public int bonusTradeRoutesLimit;
        public int bonusTraderMerchSlots;

        /// <summary>
        /// Name lists; being Lists, they keep any duplicates that are added.
        /// </summary>
        public List<string> housesWithUpgrades = new List<string>();
        public List<string> racesWithRevealEffect = new List<string>();
        public List<string> unlockedFactions = new List<string>();
    }
}
