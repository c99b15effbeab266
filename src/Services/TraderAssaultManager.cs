/*
 * Resolves an assault on a visiting trader. It rolls what is stolen, how many villagers die and
 * which consequence effects follow, applies all of it, and then ends the visit. The trader and
 * visit are stored in fields for the length of AssaultTrader, and the helper methods read those
 * fields. Stolen goods go into storage, stolen effects and consequences are applied, and an extra
 * visit also loses its source building.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Model.State;
using Rendania.Model.Trade;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public class TraderAssaultManager : Serviceable
    {
        public readonly Subject<TraderModel> traderAssaultedSubject = new Subject<TraderModel>();

        TraderModel trader;
        TraderVisitState visit;
        TraderAssaultResult result;


        TradeState State => Serviceable.StateService.Trade;


        /// <summary>
        /// The whole result is computed before any state changes, and the visit is cleared or
        /// removed only after its goods and effects have been read.
        /// </summary>
        public TraderAssaultResult AssaultTrader(TraderModel trader, TraderVisitState visit)
        {
            this.trader = trader;
            this.visit = visit;
            result = CreateAssaultResult();

            ApplyResult(result);
            AdjustStateToAssault();
            RemoveSource();
            RemoveVisit();
            traderAssaultedSubject.OnNext(trader);

            return result;
        }

        TraderAssaultResult CreateAssaultResult()
            => new TraderAssaultResult
            {
                goods = CalculateStolenGoods(),
                stolenEffects = CalculateStolenEffects(GetEffectsLeft()),
                villagersKilled = CalculateKilledVillagers(),
                consequences = CalculateConsequences()
            };

        /// <summary>
        /// Effects whose flag is false are taken as still on offer.
        /// </summary>
        IEnumerable<string> GetEffectsLeft() => visit.effects.Where(e => !e.Value).Select(e => e.Key);

        /// <summary>
        /// The count is the rounded share of all goods slots, capped by the number of slots that
        /// still hold goods. Example: 6 slots, 4 with stock and a percentage of 0.5 give min(4, 3)
        /// = 3 random stocked goods.
        /// </summary>
        List<Good> CalculateStolenGoods()
        {
            int stolenGoodsCount = Mathf.Min(visit.goods.Count(g => g.amount > 0), Mathf.RoundToInt(visit.goods.Length * trader.percentageOfStolenGoods));
            return visit.goods
                        .Where(g => g.amount > 0)
                        .ToList()
                        .ShuffleToNew()
                        .Take(stolenGoodsCount)
                        .ToList();
        }

        /// <summary>
        /// Example: 4 effects left at 0.3 give round(1.2) = 1 random effect.
        /// </summary>
        List<EffectModel> CalculateStolenEffects(IEnumerable<string> effectsLeft)
        {
            int stolenEffectsCount = Mathf.Min(effectsLeft.Count(), Mathf.RoundToInt(effectsLeft.Count() * trader.percentageOfStolenEffects));
            return effectsLeft.Select(e => Serviceable.Settings.GetEffect(e))
                              .ToList()
                              .ShuffleToNew()
                              .Take(stolenEffectsCount)
                              .ToList();
        }

        /// <summary>
        /// Returns zero when trader attack penalties are blocked. Otherwise it rolls from the
        /// trader's range and caps the result at the current villager count.
        /// </summary>
        int CalculateKilledVillagers()
        {
            if (Serviceable.EffectsService.AreTraderAttackPenaltiesBlocked())
                return 0;

            return Mathf.Min(Serviceable.VillagersService.VillagerCount, trader.villagersKilledInAssault.Random());
        }

        /// <summary>
        /// Combines the trader's own assault effects with any extra consequences recorded in the
        /// effects state.
        /// </summary>
        List<EffectModel> CalculateConsequences()
            => trader.assaultEffects
                     .Concat(Serviceable.StateService.Effects.traderAssaultExtraConsequence.Select(Serviceable.Settings.GetEffect))
                     .ToList();

        void ApplyResult(TraderAssaultResult result)
        {
            foreach (var good in result.goods)
            {
                Serviceable.StorageService.Store(good, StorageOperationType.TraderAssault);
            }

            foreach (var effect in result.stolenEffects)
            {
                effect.Apply(EffectContextType.None, null, 0);
            }

            Serviceable.VillagersService.KillVillagers(result.villagersKilled, VillagerLossType.Death, Serviceable.Biome.trade.villagerDeathReason.key);

            foreach (var consequence in result.consequences)
            {
                consequence.Apply(EffectContextType.None, null, 0);
            }
        }

        /// <summary>
        /// Records the departure time and the trader's name. Only a regular visit clears
        /// State.visit; extra visits are removed in RemoveVisit.
        /// </summary>
        void AdjustStateToAssault()
        {
            State.lastDeparture = Serviceable.GameTime;
            State.assaultedTraders.Add(trader.Name);
            if (!visit.isExtra)
                State.visit = null;
        }

        /// <summary>
        /// An extra visit's source building is removed only if it still exists.
        /// </summary>
        void RemoveSource()
        {
            if (visit.isExtra && Serviceable.BuildingsService.HasBuilding(visit.sourceId))
            {
                Serviceable.BuildingsService.GetBuilding(visit.sourceId).Remove(false);
            }
        }

        void RemoveVisit()
        {
            if (visit.isExtra)
                State.extraVisits.Remove(visit);
        }
    }
}
