/*
 * Trade route settings: the fuel good, the starting offer count, the extending price with its
 * increase, and the standing levels, followed by budget ranges and offer factors.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Trade Routes" )]
    public class TradeRoutesConfig : SO
    {
        public GoodModel fuel;
        public int initialOffers;
        public GoodRef extendingPrice;
        public int extendingPriceIncrease;
        public int offersToExtended;
        public TradeTownStandingLevel[] standingLevels;

        /// <summary>
        /// Min and max pairs that bound the grade budget and the factor budget.
        /// </summary>
        public float minGradeBudget;
        public float maxGradeBudget;
        public float minFactorBudget;
        public float maxFactorBudget;

        /// <summary>
        /// Each base factor sits beside a per-standing factor for the same quantity: goods amount,
        /// price, fuel and travel time.
        /// </summary>
        public float baseGoodAmountInTradeValue;
        public float goodAmountPerStandingFactor;
        public float basePriceFactor;
        public float basePricePerStandingFactor;
        public float baseFuelFactor;
        public float baseFuelPerStandingFactor;
        public float baseTravelTimeFactor;
        public float baseTravelTimePerStandingFactor;
        public float offerAmountToTravelTimeRatio;
    }
}
