/*
 * Runs the altar: each whole reputation point above the last picked charge unlocks a pick of
 * random altar effects, and Pick pays for the chosen effect, applies it and moves on to the next
 * charge. Picks, the charge counter and the allowed currencies and races live in the saved altar
 * state, so they survive reloads. Reputation changes and picks both lead to GenerateNewPick, which
 * calls itself again while charges lag behind reputation. Prices are in meta value: a base price
 * plus, when villagers are not allowed, a surcharge for each villager that would have been
 * sacrificed. The Switch methods toggle which currencies and races may be spent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.State;
using Rendania.WorldMap;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Services
{
    /// <summary>
    /// Serves villagers sacrifice and effects chages
    /// </summary>
    public class AltarService : GameService, IService, IAltarService
    {
        /// <summary>
        /// Raised whenever a race or a currency is switched on or off.
        /// </summary>
        public Subject<Unit> OnAllowedResourcesChanged { get; } = new Subject<Unit>();
        /// <summary>
        /// Raised after a new pick is set or a pick is used up; listeners read State.currentPick,
        /// which is null when no pick is waiting.
        /// </summary>
        public Subject<Unit> OnPickChanged { get; } = new Subject<Unit>();
        public Subject<bool> OnVillagersAllowedChanged { get; } = new Subject<bool>();


        public AltarChargesState State => Serviceable.StateService.Altar;
        public AltarConfig Config => Serviceable.Settings.altarConfig;


        protected override IService[] GetDependencies() => new IService[] { Serviceable.RacesService,
                                                                            Serviceable.BiomeService,
                                                                            Serviceable.EffectsService};

        protected override UniTask OnLoading()
        {
            EnsureState();
            PrepareForEvents();

            return base.OnLoading();
        }

        /// <summary>
        /// A null currency list marks a state that was never set up, so a loaded save keeps the
        /// player's choices. By default every meta currency and every race revealed so far is
        /// allowed.
        /// </summary>
        void EnsureState()
        {
            if (State.allowedCurrency != null)
                return;

            State.allowedCurrency = Serviceable.Settings.metaCurrencies.SelectNames().ToList();
            State.allowedRaces = Serviceable.RacesService.ReaveledRaces.SelectNames().ToList();
        }

        /// <summary>
        /// When the altar is not active, no subscriptions are made, so reputation never produces
        /// picks.
        /// </summary>
        void PrepareForEvents()
        {
            if (!Serviceable.EffectsService.IsAltarActive())
                return;

            Serviceable.RacesService
                       .OnRaceRevealed
                       .Subscribe(OnRaceRevealed)
                       .AddTo(destroyDisposables);
            Serviceable.ReputationService
                       .Reputation
                       .Subscribe(OnReputationChanged)
                       .AddTo(destroyDisposables);
        }

        /// <summary>
        /// A waiting pick is never replaced. Reputation is truncated: with lastPickedCharge 2,
        /// reputation 2.7 gives 2 and nothing happens, while 3.0 generates a pick.
        /// </summary>
        void OnReputationChanged(float current)
        {
            if (HasActivePick())
                return;

            if (State.lastPickedCharge >= (int)current)
                return;

            if (ShouldGenerateNewPick())
            {
                GenerateNewPick();
            }
        }

        /// <summary>
        /// Builds the pick for charge lastPickedCharge + 1. An empty pick is skipped at once by
        /// SetAsPicked, which bumps the counter and nulls the pick. The event still fires, and then
        /// the next charge is tried if reputation is still ahead, so charges with nothing to offer
        /// are passed over one after another.
        /// </summary>
        void GenerateNewPick()
        {
            if (DebugModes.Assertions)
                Assert.IsNull(State.currentPick);

            State.currentPick = CreateNextPicks();

            if (State.currentPick.Count == 0)
            {
                SetAsPicked();
            }

            DispatchChangeEvent();

            if (State.currentPick == null)
                if (ShouldGenerateNewPick())
                    GenerateNewPick();
        }

        void DispatchChangeEvent()
        {
            OnPickChanged.OnNext(Unit.Default);
        }

        bool ShouldGenerateNewPick()
        {
            return State.lastPickedCharge < GetReputationPoints();
        }

        /// <summary>
        /// Returns up to Config.effectsOptions names of shuffled drawable effects. For example, 5
        /// drawable effects with effectsOptions 3 give 3 names, and 2 drawable effects give 2. A
        /// charge index missing from the blueprints yields an empty list.
        /// </summary>
        List<string> CreateNextPicks()
        {
            if (!HasChargeFor(State.lastPickedCharge + 1))
                return new List<string>();

            var effects = Serviceable.Settings.altarEffects
                                     .ShuffleToNew()
                                     .Where(CanBeDrawn);
            return effects.Take(Mathf.Min(effects.Count(), Config.effectsOptions)).ToNamesList();
        }

        bool CanBeDrawn(AltarEffectModel effect)
            => effect.CanBeDrawn();

        int GetReputationPoints()
        {
            return (int)Serviceable.ReputationService.Reputation.Value;
        }

        /// <summary>
        /// A charge index counts only if the biome blueprints list it, so reputation alone does not
        /// open a pick.
        /// </summary>
        public bool HasChargeFor(int index)
            => Serviceable.BiomeService
                          .Blueprints
                          .altarCharges
                          .Contains(index);

        /// <summary>
        /// Newly revealed races are allowed by default.
        /// </summary>
        void OnRaceRevealed(RaceModel race)
        {
            State.allowedRaces.Add(race.Name);
        }

        /// <summary>
        /// The charge is marked used before paying, so State.currentPick is already null when the
        /// change event fires. A null effect skips payment, application and stats but still uses up
        /// the charge. Afterwards the next pick is generated at once if reputation already covers
        /// it.
        /// </summary>
        public void Pick(AltarEffectModel effect)
        {
            SetAsPicked();

            PayFor(effect);
            Apply(effect);
            SaveToStats(effect);

            DispatchChangeEvent();

            if (ShouldGenerateNewPick())
                GenerateNewPick();
        }

        void PayFor(AltarEffectModel effect)
        {
            if (effect == null)
                return;

            Assert.IsTrue(CanBuy(effect));

            PayCurrency(GetFullMetaPriceFor(effect));
            PayVillagers(GetVillagersPriceFor(effect));
        }

        /// <summary>
        /// Spends currencies in allowed-list order, each paying as many whole units as the
        /// remaining value and its stock allow. Example: with 25 left, rate 10 and 5 units owned,
        /// it pays 2 units (20) and leaves 5 for the next currency. Because of integer division, a
        /// remainder below a currency's rate is not paid from that currency.
        /// </summary>
        void PayCurrency(int metaValue)
        {
            int leftToPay = metaValue;

            foreach (var cName in State.allowedCurrency)
            {
                var meta = Serviceable.Settings.GetMetaCurrency(cName);
                int amountToPay = Mathf.Min(leftToPay / meta.metaValueRate, Serviceable.MetaEconomyService.GetAmount(cName));
                Serviceable.MetaEconomyService.Remove(new MetaCurrency(cName, amountToPay));
                leftToPay -= amountToPay * meta.metaValueRate;
            }
        }

        /// <summary>
        /// Spreads the sacrifice round-robin over the allowed races, one villager per race per pass
        /// and skipping races with no one left, then kills the tallied amount for each race.
        /// Example: price 3, race A with 1 villager and race B with 5. The first pass takes A1 and
        /// B1, and the second takes B1, so A loses 1 and B loses 2.
        /// </summary>
        void PayVillagers(int amount)
        {
            if (!AreVillagersAllowed())
                return;

            var toKillDict = State.allowedRaces.ToDictionary(r => r, r => 0);
            int leftToPay = amount;

            while (leftToPay > 0)
            {
                foreach (var rName in State.allowedRaces)
                {
                    if (leftToPay <= 0)
                        break;

                    if (Serviceable.VillagersService.GetRaceAmount(rName) - toKillDict[rName] > 0)
                    {
                        toKillDict[rName]++;
                        leftToPay--;
                    }
                }
            }

            foreach (var pair in toKillDict)
            {
                if (pair.Value <= 0)
                    continue;

                Serviceable.VillagersService.KillVillagers(pair.Key,
                                                           pair.Value,
                                                           VillagerLossType.Death,
                                                           Config.villagerDeathReason.key);
            }
        }

        /// <summary>
        /// For an upgrade, the owned regular effect is removed before the upgraded effect is
        /// applied. For a non-upgrade, upgradedEffect is applied directly.
        /// </summary>
        void Apply(AltarEffectModel effect)
        {
            if (effect == null)
                return;

            if (IsUpgrade(effect))
            {
                effect.regularEffect.Remove(EffectContextType.None, null, 0);
            }

            effect.upgradedEffect.Apply(EffectContextType.None, null, 0);
        }

        void SetAsPicked()
        {
            State.lastPickedCharge++;
            State.currentPick = null;
        }

        void SaveToStats(AltarEffectModel effect)
        {
            if (effect == null)
                return;

            Serviceable.StateService.Stats.altarCornerstonesPicked.Add(effect.upgradedEffect.Name);
        }

        /// <summary>
        /// An effect counts as an upgrade when its regular version is already among the owned
        /// perks, and upgrades use the upgrade prices.
        /// </summary>
        public bool IsUpgrade(AltarEffectModel model) => model.regularEffect != null && Serviceable.StateService.Effects.perks.ContainsKey(model.regularEffect.Name);

        /// <summary>
        /// Compares the meta value of the allowed currencies with the full price. When villagers
        /// are not allowed, the villager check passes because their surcharge is already part of
        /// the meta price.
        /// </summary>
        public bool CanBuy(AltarEffectModel model) => SumAllowedMetaValue() >= GetFullMetaPriceFor(model) && EnoughVillagersToPay(model);

        bool EnoughVillagersToPay(AltarEffectModel model)
        {
            if (!AreVillagersAllowed())
                return true;

            return SumAllowedRaces() >= GetVillagersPriceFor(model);
        }

        public int SumAllowedMetaValue() => State.allowedCurrency.Sum(GetMetaValue);

        /// <summary>
        /// Rate times the amount owned; for example, 3 units at rate 10 are worth 30.
        /// </summary>
        int GetMetaValue(string currencyName) => Serviceable.Settings.GetMetaCurrency(currencyName)
                                                                     .metaValueRate *
                                                 Serviceable.MetaEconomyService.GetAmount(currencyName);

        /// <summary>
        /// Example: metaValuePrice 50, villagersPrice 2 and priceIncreaseForVillager 10. With
        /// villagers not allowed the price is 50 + 2 * 10 = 70. With villagers allowed it is 50
        /// plus 2 villagers.
        /// </summary>
        public int GetFullMetaPriceFor(AltarEffectModel model) => GetBasePriceFor(model) + GetPriceForSafedVillagers(model);

        int GetPriceForSafedVillagers(AltarEffectModel model)
        {
            if (AreVillagersAllowed())
                return 0;

            if (IsUpgrade(model))
                return model.villagersPriceUpgrade * Config.priceIncreaseForVillager;

            return model.villagersPrice * Config.priceIncreaseForVillager;
        }

        int GetBasePriceFor(AltarEffectModel model) => IsUpgrade(model)
                                                           ? model.metaValuePriceUpgrade
                                                           : model.metaValuePrice;

        public int SumAllowedRaces() => State.allowedRaces.Sum(Serviceable.VillagersService.GetRaceAmount);

        public int GetVillagersPriceFor(AltarEffectModel model) => IsUpgrade(model)
                                                                       ? model.villagersPriceUpgrade
                                                                       : model.villagersPrice;

        public bool IsAllowed(RaceModel race) => State.allowedRaces.Contains(race.Name);
        public bool IsAllowed(MetaCurrencyModel currency) => State.allowedCurrency.Contains(currency.Name);

        /// <summary>
        /// Toggles the race in the allowed list and notifies listeners. The same pattern is used
        /// for currencies below.
        /// </summary>
        public void Switch(RaceModel race)
        {
            if (IsAllowed(race))
            {
                State.allowedRaces.Remove(race.Name);
            }
            else
            {
                State.allowedRaces.Add(race.Name);
            }

            OnAllowedResourcesChanged.OnNext();
        }

        public void Switch(MetaCurrencyModel currency)
        {
            if (IsAllowed(currency))
            {
                State.allowedCurrency.Remove(currency.Name);
            }
            else
            {
                State.allowedCurrency.Add(currency.Name);
            }

            OnAllowedResourcesChanged.OnNext();
        }

        /// <summary>
        /// Flipping this moves the villager price into or out of the meta price, because
        /// GetPriceForSafedVillagers reads the same flag.
        /// </summary>
        public void SwitchVillagersAllowed()
        {
            State.villagersAllowed = !State.villagersAllowed;
            OnVillagersAllowedChanged.OnNext(State.villagersAllowed);
        }

        public bool AreVillagersAllowed() => State.villagersAllowed;

        public bool HasActivePick() => State.currentPick != null;

        public void DebugApply(AltarEffectModel effect) => Apply(effect);
    }
}
