/*
 * Builds the randomized offers that trade towns show. Each new offer draws a random total budget
 * and splits it into four random factors in factorsCache. Those factors scale the good amount,
 * currency price, fuel cost and travel time. The good comes from the town's faction or biome
 * wanted list, skipping goods the town already offers. RegenerateOffers replaces every town's
 * offers, while GenerateMissingOffersFor only tops a town up to its allowed count.
 */
using System;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UnityEngine;
using Random = System.Random;

namespace Rendania.Services
{
    public class TradeRoutesGenerator : Serviceable
    {
        private TradeRoutesConfig Config => Serviceable.Settings.tradeRoutesConfig;

        /// <summary>
        /// Positions in factorsCache; each getter reads only its own slot.
        /// </summary>
        private int GoodAmountFactorIndex = 0;

        private int PriceFactorIndex = 1;

        private int FuelFactorIndex = 2;

        private int TravelTimeFactorIndex = 3;

        /// <summary>
        /// Per-offer multipliers shared by the four amount getters. They are rewritten at the start
        /// of every GenerateNewOffer call, so they are valid only for the offer being built.
        /// </summary>
        private float[] factorsCache = new float[4];

        public void RegenerateOffers()
        {
            foreach (TradeTownState tradeTown in Serviceable.StateService.Trade.tradeTowns)
            {
                RegenerateOffersFor(tradeTown);
            }
        }

        public void GenerateMissingOffersFor(TradeTownState town)
        {
            // Appends offers until the count reaches initialOffers plus bonusRoutes. Existing
            // offers are kept, and a town already at or above that count gets nothing.
            for (int i = GetOffersAmount(town); town.offers.Count < i; town.offers.Add(GenerateNewOffer(town))) { }
        }

        private void RegenerateOffersFor(TradeTownState town)
        {
            // Clearing first lets the good picker choose freely; goods added earlier in this same
            // loop are still excluded.
            town.offers.Clear();
            for (int i = GetOffersAmount(town); i > 0; i--)
            {
                town.offers.Add(GenerateNewOffer(town));
            }
        }

        private TownOfferState GenerateNewOffer(TradeTownState town)
        {
            // Must run before the getters below, since they read factorsCache; this gives each
            // offer its own draw of factors.
            RecalculateFactorsCache(GetRandomTotalBudget());
            GoodModel goodModel = GetRandomGoodFor(GetWantedGoodsFor(town), town.offers);
            int goodAmountFor = GetGoodAmountFor(goodModel, town);
            // Sell value of the whole lot, used as the common base for price, fuel and travel time
            // so all three grow with the good and its amount.
            float goodTradeValue = goodModel.tradingSellValue * goodAmountFor;
            TownOfferState townOfferState = new TownOfferState();
            townOfferState.townId = town.id;
            townOfferState.townName = town.townName;
            townOfferState.hasStaticName = town.hasStaticName;
            townOfferState.good = new Good(goodModel.Name, goodAmountFor);
            townOfferState.price = GetPriceFor(goodTradeValue, town);
            townOfferState.fuel = GetFuelFor(goodTradeValue, town);
            townOfferState.travelTime = GetTravelTimeFor(goodTradeValue, town);
            return townOfferState;
        }

        private int GetGoodAmountFor(GoodModel goodModel, TradeTownState town)
        {
            // Example: base trade value 100 over a sell value of 4 gives 25 units; standing 2 with
            // a per-standing factor of 0.1 gives 30; a cached factor of 0.9 rounds to 27. The
            // result is never below 1.
            float amount = Config.baseGoodAmountInTradeValue / goodModel.tradingSellValue;
            amount *= 1f + town.standingLevel * Config.goodAmountPerStandingFactor;
            return Mathf.Max(1, Mathf.RoundToInt(amount * factorsCache[GoodAmountFactorIndex]));
        }

        private int GetPriceFor(float goodTradeValue, TradeTownState town)
        {
            float price = goodTradeValue / Serviceable.TradeService.GetTradeCurrencyValue();
            price *= 1f + town.standingLevel * Config.basePricePerStandingFactor;
            return Mathf.Max(1, Mathf.RoundToInt(price * Config.basePriceFactor * factorsCache[PriceFactorIndex]));
        }

        private int GetFuelFor(float goodTradeValue, TradeTownState town)
        {
            float fuel = goodTradeValue / Config.fuel.tradingSellValue;
            fuel *= 1f + town.standingLevel * Config.baseFuelPerStandingFactor;
            // Divides by the fuel factor instead of multiplying, so a larger share of the budget
            // lowers the fuel cost while it raises the other three values.
            return Mathf.Max(1, Mathf.RoundToInt(fuel * Config.baseFuelFactor / factorsCache[FuelFactorIndex]));
        }

        private float GetTravelTimeFor(float goodTradeValue, TradeTownState town)
        {
            float travelTime = goodTradeValue * Config.baseTravelTimeFactor;
            travelTime *= 1f + town.standingLevel * Config.baseTravelTimePerStandingFactor;
            // Rounded to a whole number and at least 1, then returned as a float.
            return Mathf.Max(1, Mathf.RoundToInt(travelTime * factorsCache[TravelTimeFactorIndex]));
        }

        private float GetRandomTotalBudget()
        {
            return RNG.Float(Config.minGradeBudget, Config.maxGradeBudget);
        }

        private void RecalculateFactorsCache(float totalBudget)
        {
            for (int i = 0; i < 4; i++)
            {
                factorsCache[i] = RNG.Float(Config.minFactorBudget, Config.maxFactorBudget);
            }
            // Rescales the four draws so they sum to totalBudget. Example: draws 1, 2, 3, 4 sum to
            // 10; with a budget of 5 the scale is 0.5, giving 0.5, 1, 1.5, 2.
            float scale = totalBudget / factorsCache.Sum();
            for (int j = 0; j < 4; j++)
            {
                factorsCache[j] *= scale;
            }
        }

        private GoodModel GetRandomGoodFor(GoodModel[] wantedGoods, System.Collections.Generic.List<TownOfferState> current)
        {
            // Goods are matched by name against current offers, so a town never shows the same
            // good twice.
            return wantedGoods.Where((GoodModel wanted) => !current.Any((TownOfferState g) => g.good.name == wanted.Name)).RandomElement();
        }

        private GoodModel[] GetWantedGoodsFor(TradeTownState town)
        {
            // A town with a faction uses the faction's wanted goods; otherwise its biome's list is
            // used.
            if (!town.faction.IsNone())
            {
                return Serviceable.Settings.GetFaction(town.faction).wantedGoods;
            }
            return Serviceable.Settings.GetBiome(town.biome).wantedGoods;
        }

        private int GetOffersAmount(TradeTownState town)
        {
            return Config.initialOffers + town.bonusRoutes;
        }
    }
}
