/*
 * Records statistics for the current run into the game state's stats object: plain counters,
 * tallies keyed by good, need or water name, and timed entries for relics and glades. Some records
 * come from other services' event streams, subscribed once during loading. Others come from public
 * methods that other code calls directly. The getters read the same stats object back, and the end
 * of a game is passed on to a meta-stats updater that is set up during loading.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Effects.Payment;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public class StatsService : GameService, IStatsService
    {
        /// <summary>
        /// Read through the state service on each access rather than cached, so every read and
        /// write goes to whatever stats object the state service currently holds.
        /// </summary>
        GameStats Stats => Serviceable.StateService.Stats;

        readonly MetaStatsGameUpdater metaStatsUpdater = new MetaStatsGameUpdater();

        protected override UniTask OnLoading()
        {
            // Both steps run before the base loading completes, so the updater and all event
            // subscriptions are in place once this service has loaded.
            SetUpMetaUpdater();
            PrepareForEvents();

            return base.OnLoading();
        }

        #region Setup

        void SetUpMetaUpdater() => metaStatsUpdater.Init(destroyDisposables);

        void PrepareForEvents()
        {
            // Each subscription is added to destroyDisposables, so it lives exactly as long as
            // that container.
            Serviceable.ReputationService.OnReputationPenaltyChanged.Subscribe(OnReputationPenaltyChanged).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnRelicResolved.Subscribe(RelicResolved).AddTo(destroyDisposables);
            Serviceable.ResourcesService.OnResourceRemoved.Subscribe(OnResourceRemoved).AddTo(destroyDisposables);
            Serviceable.DepositsService.OnDepositRemovalRequested.Subscribe(OnDepositRemoved).AddTo(destroyDisposables);
            Serviceable.DepositsService.OnChargeUsed.Subscribe(OnDepositChargeUsed).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnBlightCystSpawned.Subscribe(OnCystSpawned).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnBlightCystRemoved.Subscribe(OnCystRemoved).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnBlightCystBurned.Subscribe(OnBlightCystBurned).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnWaterUsed.Subscribe(WaterUsed).AddTo(destroyDisposables);
            Serviceable.CornerstonesService.OnRewardsPicked.Subscribe(OnCornerstonePicked).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.BuildingMoveFinished.Subscribe(OnBuildingMoved).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.BuildingFinished.Subscribe(OnBuildingFinished).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnHearthCorrupted.Subscribe(OnHearthCorrupted).AddTo(destroyDisposables);
            Serviceable.GameBlackboardService.OnHubLeveledUp.Subscribe(OnHubLeveledUp).AddTo(destroyDisposables);
        }

        /// <summary>
        /// Keeps the highest penalty seen rather than the current one. For example, with a stored
        /// maximum of 3 and a new penalty of 2, the maximum stays 3.
        /// </summary>
        void OnReputationPenaltyChanged() => Stats.maxReputationPenalty = Mathf.Max(Stats.maxReputationPenalty, Serviceable.StateService.GameObjectives.reputationPenalty);

        #endregion


        #region Doers

        public int GetProducedAmount(string goodName) => Stats.producedGoods.GetSafe(goodName);

        public int GetProducedCycles(string goodName) => Stats.producedCycles.GetSafe(goodName);

        public int GetWaterUsed(WaterModel water) => Stats.waterUsed.GetSafe(water.Name);

        public int GetSatisfiedNeedsAmount(string needName) => Stats.satisfiedNeeds.GetSafe(needName);

        /// <summary>
        /// Walks every need in the settings and adds up the satisfied count of each need whose
        /// category matches, looked up by the need's name.
        /// </summary>
        public int GetSatisfiedNeedsAmount(NeedCategoryModel category)
        {
            return Serviceable.Settings.Needs.Sum(n =>
            {
                return n.category == category
                    ? GetSatisfiedNeedsAmount(n.Name)
                    : 0;
            });
        }

        public int GetResourcesRemovedAmount() => Stats.resourcesRemoved;

        public int GetDepositsRemovedAmount() => Stats.depositsRemoved;

        public int GetDepositsChargeUsedAmount() => Stats.depositsChargesUsed;

        public void GoodsProduced(System.Collections.Generic.IList<Good> goods)
        {
            foreach (var good in goods)
                GoodProduced(good);
        }

        public void GoodProduced(GoodRef goodRef) => GoodProduced(goodRef.ToGood());

        /// <summary>
        /// The first time a good appears, both dictionaries get a zero entry together, which keeps
        /// their keys in step. Producing 5 wood and then 3 more leaves 8 in producedGoods and 2 in
        /// producedCycles.
        /// </summary>
        public void GoodProduced(Good good)
        {
            if (!Stats.producedGoods.ContainsKey(good.name))
            {
                Stats.producedGoods.Add(good.name, 0);
                Stats.producedCycles.Add(good.name, 0);
            }

            Stats.producedGoods[good.name] += good.amount;
            Stats.producedCycles[good.name]++;
        }

        public void NeedSatisfied(string needName) => Stats.satisfiedNeeds.Change(needName, 1);

        public void WaterUsed(Workshop workshop) => Stats.waterUsed.Change(workshop.GetWaterType().Name, 1);

        /// <summary>
        /// Every trade adds its value to tradeValueInAmbers, but only sales also add to
        /// goodsSoldInAmbers. A sale worth 10 raises both by 10, while a purchase worth 10 raises
        /// only the first.
        /// </summary>
        public void TradeCompleted(float value, bool goodsSold)
        {
            Stats.tradeValueInAmbers += value;
            if (goodsSold)
                Stats.goodsSoldInAmbers += value;
        }

        /// <summary>
        /// Each call raises exactly one counter: villagers marked as leaving count as left, and all
        /// others count as dead.
        /// </summary>
        public void VillagerDied(Villager villager)
        {
            if (villager.state.isLeaving)
                Stats.leftVillagers++;
            else
                Stats.deadVillagers++;
        }

        /// <summary>
        /// Only relics whose model is a glade event are recorded; every other resolved relic is
        /// ignored.
        /// </summary>
        public void RelicResolved(Relic relic)
        {
            if (!relic.model.isGladeEvent)
                return;

            Stats.relicsResolved.Add(CreateRelicResolvedState(relic));
        }

        RelicResolvedState CreateRelicResolvedState(Relic relic)
        {
            // Stores the model name, the decision index and the current game time, so each entry
            // records which choice was made and when.
            return new()
            {
                model = relic.model.Name,
                decisionIndex = relic.GetSafeDecisionIndex(),
                time = Serviceable.GameTime
            };
        }

        public void GladeDiscovered(DangerLevel level)
        {
            Stats.gladesDiscovered.Add(new()
            {
                level = level,
                time = Serviceable.GameTime
            });
        }

        public int CountDiscoveredGlades() => Stats.gladesDiscovered.Count;

        /// <summary>
        /// The comparison uses the enum's order and includes minLevel itself, whereas
        /// CountDiscoveredGladesOfLevel counts only an exact match.
        /// </summary>
        public int CountDiscoveredGlades(DangerLevel minLevel)
            => Stats.gladesDiscovered.Count(g => g.level >= minLevel);

        public int CountDiscoveredGladesOfLevel(DangerLevel level)
            => Stats.gladesDiscovered.Count(g => g.level == level);

        public void OnResourceRemoved(Rendania.MapObjects.NaturalResource resource) => Stats.resourcesRemoved++;

        void OnDepositRemoved(Rendania.MapObjects.ResourceDeposit deposit) => Stats.depositsRemoved++;
        void OnDepositChargeUsed(Rendania.MapObjects.ResourceDeposit deposit) => Stats.depositsChargesUsed++;

        public void TradeRouteStarted() => Stats.tradeRoutesStarted++;

        public void TradeRouteCollected(RouteState state)
        {
            // Each collection adds a new entry holding only the route's price amount, so the list
            // length is the number of collections.
            Stats.tradeRoutesCollected.Add(new StartedTradeRouteState()
            {
                price = state.price.amount
            });
        }

        public void OnCystSpawned() => Stats.cystsSpawned++;
        public void OnCystRemoved() => Stats.cystsRemoved++;

        public void OnBlightCystBurned() => Stats.cystsBurned++;

        public void WildcardGained(int amount) => Stats.wildcardsGained += amount;

        /// <summary>
        /// Relies on the updater having been initialised in OnLoading.
        /// </summary>
        public void GameFinished(bool hasWon) => metaStatsUpdater.GameFinished(hasWon);

        /// <summary>
        /// A null effect is ignored; otherwise the name is appended, so picking the same effect
        /// twice adds it twice.
        /// </summary>
        public void OnCornerstonePicked(EffectModel effect)
        {
            if (effect == null)
                return;
            Stats.cornerstonesPicked.Add(effect.Name);
        }

        void OnBuildingMoved(Building building) => Stats.buildingsMovedAmount++;

        void OnHearthCorrupted() => Stats.hearthCorruptedAmount++;

        /// <summary>
        /// Stores the highest hub index seen so far, so a lower index never lowers the value.
        /// </summary>
        void OnHubLeveledUp(Hearth hearth)
        {
            if (Stats.maxHubLevel < hearth.state.hubIndex)
                Stats.maxHubLevel = hearth.state.hubIndex;
        }

        /// <summary>
        /// Only institutions are counted; every other finished building is ignored.
        /// </summary>
        void OnBuildingFinished(Building building)
        {
            if (building is Institution inst)
                Stats.institutionsBuildAmount++;
        }

        public void PaymentAdded(PaymentEffectModel model) => Stats.paymentsAdded++;

        #endregion
    }
}
