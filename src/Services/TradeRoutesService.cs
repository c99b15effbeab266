/*
 * Runs trade routes over time: it owns the trade towns, their offers and the routes in progress,
 * all stored in the shared trade state. Accepting an offer takes the goods and fuel from main
 * storage and starts a route. Routes advance every frame and, once finished, are collected to pay
 * out the currency and raise the town's standing level. Offers are regenerated through
 * TradeRoutesGenerator on loading a fresh state and at each season change. A town can also be
 * extended to hold more offers for a growing price. Subjects announce collections, acceptances,
 * extensions and level-ups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;

namespace Rendania.Services
{
    public class TradeRoutesService : GameService, ITradeRoutesService, IGameService, IService
    {
        private List<TradeTownState> TradeTowns => Serviceable.StateService.Trade.tradeTowns;

        private List<RouteState> Routes => Serviceable.StateService.Trade.routes;

        private TradeRoutesConfig Config => Serviceable.Settings.tradeRoutesConfig;

        public Subject<RouteState> OnRouteCollected { get; } = new Subject<RouteState>();

        public Subject<TownOfferState> OnOfferAccepted { get; } = new Subject<TownOfferState>();

        public Subject<TradeTownState> OnOfferExtended { get; } = new Subject<TradeTownState>();

        public Subject<TradeTownState> OnStandingLeveledUp { get; } = new Subject<TradeTownState>();

        protected override IService[] GetDependencies() => new IService[1] { Serviceable.StateService };

        /// <summary>
        /// State must exist before the per-frame update starts reading routes, so EnsureState runs
        /// first. All subscriptions are tied to destroyDisposables.
        /// </summary>
        protected override UniTask OnLoading()
        {
            EnsureState();
            Serviceable.RXService.EveryUpdate().Subscribe(Update).AddTo(destroyDisposables);
            // Each season change replaces every town's offers, including ones the player has not
            // taken.
            Serviceable.CalendarService.OnSeasonChanged.Subscribe(RegenerateOffers).AddTo(destroyDisposables);
            // Closing the trade routes popup clears the count of routes collected automatically.
            Serviceable.GameBlackboardService.TradeRoutesPopupClosed.Subscribe(ResetUnseenCompletedTradeRoutes).AddTo(destroyDisposables);
            return base.OnLoading();
        }

        private void EnsureState()
        {
            // An existing town list means the state was already built, so towns and offers are
            // kept as they are.
            if (TradeTowns != null)
            {
                return;
            }
            CreateState();
            RegenerateOffers();
        }

        private void CreateState()
        {
            Serviceable.StateService.Trade.tradeTowns = (from conditions in Serviceable.StateService.Conditions.tradeTowns
                                                         select CreateTradeRoutes(conditions)).ToList();
        }

        private readonly TradeRoutesGenerator generator = new TradeRoutesGenerator();

        private void RegenerateOffers()
        {
            generator.RegenerateOffers();
        }

        private TradeTownState CreateTradeRoutes(TradeTownEmbarkState embarkState)
        {
            TradeTownState obj = new TradeTownState();
            obj.id = Serviceable.StateService.GetUniqueId();
            obj.townName = embarkState.townName;
            obj.hasStaticName = embarkState.hasStaticName;
            obj.biome = embarkState.biome;
            obj.distance = embarkState.distance;
            obj.standingLevel = 0;
            obj.faction = embarkState.faction;
            // Every town starts at standing 0, so the first threshold comes from standing level 0.
            obj.valueForLevelUp = Config.standingLevels[0].valueToAdvance;
            return obj;
        }

        private void Update()
        {
            UpdateActiveRoutes();
        }

        private void UpdateActiveRoutes()
        {
            // When routes are blocked no route advances, but finished routes can still be
            // auto-collected below.
            foreach (RouteState route in Routes)
            {
                if (!Serviceable.EffectsService.AreTradeRoutesBlocked())
                {
                    UpdateRoute(route);
                }
            }
            // Iterates backwards because Collect removes the route from Routes.
            for (int i = Routes.Count - 1; i >= 0; i--)
            {
                if (CanCollect(Routes[i]) && IsAutoCollectEnabled())
                {
                    Collect(Routes[i]);
                }
            }
        }

        private void UpdateRoute(RouteState route)
        {
            if (!(route.progress >= 1.0f))
            {
                // Progress per frame is DeltaTime divided by travelTime, times the speed effect.
                // Example: travel time 120, speed 1, delta 0.5 adds about 0.0042. Clamp01 keeps
                // progress at or below 1.
                route.progress = Mathf.Clamp01(route.progress + Serviceable.GameTimeService.DeltaTime * (1f / route.travelTime) * Serviceable.EffectsService.GetTradeRoutesSpeed());
            }
        }

        public bool CanCollect(RouteState route)
        {
            if (route.progress >= 1.0f)
            {
                // Also requires the route to still be in the list, so a route that was already
                // collected reports false.
                return Routes.Contains(route);
            }
            return false;
        }

        private bool IsAutoCollectEnabled()
        {
            return Serviceable.StateService.Prefs.autoCollectTradeRoutes;
        }

        public void Collect(RouteState state)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(CanCollect(state));
            }
            Log.Info($"[TR] Collect route to {state.townName} with {state.price} as payment");
            Serviceable.StorageService.Store(state.price, StorageOperationType.TradeRoutes);
            // Removing the route before the later steps keeps it from being collected again.
            Routes.Remove(state);
            UpdateStanding(GetTownFor(state), state);
            Serviceable.TradeService.TradeRouteCompleted(state.good, state.price);
            Serviceable.StatsService.TradeRouteCollected(state);
            // Only automatic collections are counted as unseen; the count resets when the popup
            // closes.
            if (IsAutoCollectEnabled())
            {
                Serviceable.StateService.Trade.unseenCompletedTradeRoutes++;
            }
            OnRouteCollected.OnNext(state);
        }

        private void UpdateStanding(TradeTownState town, RouteState state)
        {
            // Standing grows by the amount of currency paid out for the route.
            town.currentStandingValue += state.price.amount;
            CheckForLevelUp(town);
        }

        private void CheckForLevelUp(TradeTownState town)
        {
            if (!town.isMaxStanding && town.currentStandingValue >= town.valueForLevelUp)
            {
                LevelUp(town);
            }
        }

        private void LevelUp(TradeTownState town)
        {
            town.standingLevel++;
            // Any surplus above the threshold carries over toward the next level.
            town.currentStandingValue -= town.valueForLevelUp;
            // The last entry of standingLevels is the maximum. At that level valueForLevelUp is
            // left unchanged and CheckForLevelUp stops, though currentStandingValue keeps growing.
            town.isMaxStanding = town.standingLevel >= Config.standingLevels.Length - 1;
            if (!town.isMaxStanding)
            {
                town.valueForLevelUp = Config.standingLevels[town.standingLevel].valueToAdvance;
            }
            OnStandingLeveledUp.OnNext(town);
            // The recursive check lets one large payment raise several levels. Example: thresholds
            // 100 then 120 with 250 stored leads to two level-ups and 30 left over.
            CheckForLevelUp(town);
        }

        public void AcceptOffer(TownOfferState state)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(CanAccept(state));
            }
            // Marking the offer accepted makes CanAccept and CanAcceptAnyAmount reject it from now
            // on.
            state.accpeted = true;
            Serviceable.StorageService.Remove(GetFullGood(state), StorageOperationType.TradeRoutes);
            Serviceable.StorageService.Remove(GetFullFuel(state), StorageOperationType.TradeRoutes);
            // The route snapshots the good, fuel, price and travel time at acceptance, so later
            // changes to effects do not alter it.
            Routes.Add(CreateNewRoute(state));
            Serviceable.StatsService.TradeRouteStarted();
            OnOfferAccepted.OnNext(state);
        }

        private RouteState CreateNewRoute(TownOfferState offer)
        {
            RouteState obj = new RouteState();
            obj.townId = offer.townId;
            obj.good = GetFullGood(offer);
            obj.fuel = GetFullFuel(offer);
            obj.townName = offer.townName;
            obj.hasStaticName = offer.hasStaticName;
            obj.startTime = Serviceable.GameTime;
            obj.price = GetFullPrice(offer);
            obj.travelTime = GetFullTravelTime(offer);
            obj.offerAmount = offer.amount;
            return obj;
        }

        public bool CanAccept(TownOfferState state)
        {
            if (!state.accpeted && HaveEnoughGoodsFor(state) && HaveEnoughFuelFor(state))
            {
                return !HasReachedLimit();
            }
            return false;
        }

        public bool CanAcceptAnyAmount(TownOfferState state)
        {
            // Same test as CanAccept but with a single unit of goods and fuel.
            if (!state.accpeted && HaveEnoughGoodsFor(state, 1) && HaveEnoughFuelFor(state, 1))
            {
                return !HasReachedLimit();
            }
            return false;
        }

        public bool HaveEnoughGoodsFor(TownOfferState state)
        {
            return Serviceable.StorageService.Main.IsAvailable(GetFullGood(state));
        }

        public bool HaveEnoughGoodsFor(TownOfferState state, int amount)
        {
            return Serviceable.StorageService.Main.IsAvailable(GetFullGood(state, 1));
        }

        public bool HaveEnoughFuelFor(TownOfferState state)
        {
            return Serviceable.StorageService.Main.IsAvailable(GetFullFuel(state));
        }

        public bool HaveEnoughFuelFor(TownOfferState state, int amount)
        {
            return Serviceable.StorageService.Main.IsAvailable(GetFullFuel(state, amount));
        }

        public bool HasReachedLimit()
        {
            return GetSlotsLeft() <= 0;
        }

        public int GetSlotsLeft()
        {
            // Capacity comes from the effects service; the result can be negative if capacity
            // drops below the routes already running.
            return Serviceable.EffectsService.GetTradeRoutesAmount() - Routes.Count;
        }

        private TradeTownState GetTownFor(RouteState route)
        {
            return TradeTowns.Find((TradeTownState t) => t.id == route.townId);
        }

        public Good GetOfferExtendingPrice(TradeTownState state)
        {
            return new Good(Config.extendingPrice.Name, GetExtendingPriceAmount(state));
        }

        private int GetExtendingPriceAmount(TradeTownState state)
        {
            // Example: base price 10, increase 5 and two bonus routes already bought give 20.
            return Config.extendingPrice.amount + Config.extendingPriceIncrease * state.bonusRoutes;
        }

        public bool ReachedMaxOffers(TradeTownState state)
        {
            return state.bonusRoutes >= Config.offersToExtended;
        }

        public void ExtendOffer(TradeTownState state)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsTrue(CanExtendOffer(state));
            }
            Serviceable.StorageService.Remove(GetOfferExtendingPrice(state), StorageOperationType.TradeRoutesExtend);
            // ExtendOfferExtra does the extension itself without charging, so it is called only
            // after the price has been removed.
            ExtendOfferExtra(state);
        }

        public void ExtendOfferExtra(TradeTownState state)
        {
            if (DebugModes.Assertions)
            {
                Assert.IsFalse(ReachedMaxOffers(state));
            }
            state.bonusRoutes++;
            // Adds just the one new offer; existing offers stay.
            generator.GenerateMissingOffersFor(state);
            OnOfferExtended.OnNext(state);
        }

        public bool CanExtendOffer(TradeTownState state)
        {
            if (!ReachedMaxOffers(state))
            {
                return Serviceable.StorageService.Main.IsAvailable(GetOfferExtendingPrice(state));
            }
            return false;
        }

        public string GetStandingLabelFor(TradeTownState state)
        {
            return Config.standingLevels[state.standingLevel].label.Text;
        }

        public Good GetFullGood(TownOfferState state)
        {
            return GetFullGood(state, state.amount);
        }

        public Good GetFullGood(TownOfferState state, int amount)
        {
            return state.good * amount;
        }

        public Good GetFullPrice(TownOfferState state)
        {
            return GetFullPrice(state, state.amount);
        }

        public Good GetFullPrice(TownOfferState state, int amount)
        {
            // The per-unit price passes through the rewards effect before it is multiplied by
            // amount.
            return Serviceable.EffectsService.GetTradeRoutesRewards(new Good(Serviceable.Settings.tradeCurrency.Name, state.price)) * amount;
        }

        public Good GetFullFuel(TownOfferState state)
        {
            return GetFullFuel(state, state.amount);
        }

        public Good GetFullFuel(TownOfferState state, int amount)
        {
            // The per-unit fuel passes through the fuel effect before it is multiplied by amount.
            return Serviceable.EffectsService.GetTradeRoutesFuel(new Good(Config.fuel.Name, state.fuel)) * amount;
        }

        public float GetFullTravelTime(TownOfferState state)
        {
            // Each unit beyond the first adds offerAmountToTravelTimeRatio of the base time.
            // Example: base 100, amount 3, ratio 0.5 gives 200.
            return state.travelTime * (1f + (float)(state.amount - 1) * Config.offerAmountToTravelTimeRatio);
        }

        public int CountRoutesToCollect()
        {
            return Routes.Count((RouteState t) => CanCollect(t));
        }

        public int CountMaxRoutesToStart()
        {
            if (HasReachedLimit())
            {
                return 0;
            }
            // Capped by free slots and by the number of offers that could be accepted with a
            // single unit.
            return Mathf.Min(GetSlotsLeft(), TradeTowns.Sum((TradeTownState t) => t.offers.Count((TownOfferState o) => CanAcceptAnyAmount(o))));
        }

        private void ResetUnseenCompletedTradeRoutes()
        {
            Serviceable.StateService.Trade.unseenCompletedTradeRoutes = 0;
        }

        public int CountUnseenCompletedTradeRoutes()
        {
            return Serviceable.StateService.Trade.unseenCompletedTradeRoutes;
        }

        public int CountActiveRoutes()
        {
            // Counts routes still travelling, leaving out finished ones that wait to be collected.
            return Routes.Count - CountRoutesToCollect();
        }

        public bool IsTradeRoutesContentFitting()
        {
            if (!Serviceable.EffectsService.AreTradeRoutesBlocked() && Serviceable.MetaPerksService.AreTradeRoutesEnabled())
            {
                // Content applies only when routes are not blocked, meta perks enable them and at
                // least one trade town exists.
                return Serviceable.StateService.Trade.tradeTowns.Count > 0;
            }
            return false;
        }
    }
}
