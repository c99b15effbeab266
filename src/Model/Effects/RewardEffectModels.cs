/*
 * Effects that act on villagers and the wider settlement. They kill villagers or make them leave,
 * grant perks to all villagers or to one workplace, change speed and break rates, add timed water
 * income, grant wildcard picks and block the death effect. Most write shared state in
 * SO.StateService.Effects or call SO.EffectsService on apply, and undo exactly that change on
 * remove, so each apply/remove pair cancels out. The death effect picks its victims either at
 * random or by profession and workplace. The leaving effect reuses that selection and only changes
 * what happens to each villager it picks.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model.State;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects
{
	[CreateAssetMenu(menuName = "Rendania/Effects/Villagers Death")]
    public class VillagersDeathEffectModel : EffectModel
    {
        /// <summary>
        /// Switches OnApply from random victims to the profession and coworker path.
        /// </summary>
        public bool specificProfession;

        /// <summary>
        /// When set, random picks are limited to this race, and the description gets the race name
        /// as {1}.
        /// </summary>
        [AllowedNull]
        public RaceModel specificRace;
        public LocaText reason;

        [AllowedNull]
        public ProfessionModel profession;
        /// <summary>
        /// Upper bound on victims, used by both selection paths.
        /// </summary>
        public int maxKilled = 3;

        public override bool IsPerk => false;
        public override bool IsPositive => false;

        protected override string FormatedDescription => GetDescription();
        protected override string GetDescriptionInfo => "{0} - max killed, {1} - optional dynamic race name";

        /// <summary>
        /// Formats with maxKilled alone, or adds the race display name for that count when a race
        /// is set.
        /// </summary>
        string GetDescription()
        {
            if (specificRace == null)
                return GetText(description.key, maxKilled);

            return GetText(description.key, maxKilled, specificRace.GetDisplayNameFor(maxKilled));
        }


        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
			if (!specificProfession)
			{
				KillRandomVillagers(contextType, contextId);
				return;
			}
			KillByProfession(contextType, contextId);
		}

		public override string GetAmountText() => maxKilled.ToString();
        public override int GetIntAmount() => maxKilled;


        /// <summary>
        /// Kills min(maxKilled, eligible) villagers. With maxKilled 3 and 2 eligible, toKill is 2,
        /// so the indexing below stays in range.
        /// </summary>
        void KillRandomVillagers(EffectContextType contextType, int contextId)
        {
            // The count and the list use the same CanBePicked filter, so toKill never exceeds
            // picks.Count.
            int toKill = Mathf.Min(
                maxKilled,
                SO.VillagersService.Villagers.Values.Count(CanBePicked)
            );
            // The first toKill entries of the list that Shuffle returns are killed.
            List<Villager> picks = SO.VillagersService.Villagers.Values
                .Where(CanBePicked)
                .ToList()
                .Shuffle();

            for (int i = 0; i < toKill; i++)
                Kill(picks[i], VillagerLossType.Death, reason.key, contextType, contextId);
        }

        /// <summary>
        /// Finds the villager of the set profession nearest to the last removed resource. If it has
        /// no workplace it dies alone; otherwise it dies with its coworkers, up to maxKilled.
        /// specificRace plays no part in this path.
        /// </summary>
        void KillByProfession(EffectContextType contextType, int contextId)
        {
            // Leaves early when no villager has the profession, so the nearest search never runs
            // on an empty set.
            if (SO.VillagersService.GetProfessionCount(profession.Name) == 0)
                return;

            Villager nearest = FindNearestVillager();
            
            if (!nearest.HasWorkplace())
            {
                Kill(nearest, VillagerLossType.Death, reason.key, contextType, contextId);
                return;
            }

            List<Villager> coworkers = FindCooworkersToKill(nearest);
            KillFromList(coworkers, contextType, contextId);
        }

        /// <summary>
        /// Measures from the world position of the last removed resource to each villager of the
        /// profession and keeps the closest.
        /// </summary>
        Villager FindNearestVillager()
        {
            Vector3 lastRemovedResourcePos = SO.ResourcesService.LastRemovedResource.ToWorld();
            return SO.VillagersService.Professions[profession.Name]
                .MinBy(vill => Vector3.Distance(vill.Position, lastRemovedResourcePos));
        }

        /// <summary>
        /// Puts the nearest villager first, then every other villager with the same workId,
        /// whatever their profession.
        /// </summary>
        List<Villager> FindCooworkersToKill(Villager nearest)
        {
            List<Villager> toKill = new() { nearest };
            foreach (Villager villager in SO.VillagersService.Villagers.Values)
            {
                if (villager == nearest)
                    continue;
                if (villager.state.workId != nearest.state.workId)
                    continue;
                toKill.Add(villager);
            }
            return toKill;
        }

        /// <summary>
        /// Kills in list order and stops at maxKilled. The nearest villager is at index 0, so it
        /// always dies; with maxKilled 2 and four coworkers, only it and the first coworker die.
        /// </summary>
        void KillFromList(List<Villager> toKill, EffectContextType contextType, int contextId)
        {
            for (int i = 0; i < toKill.Count; i++)
            {
                if (i >= maxKilled)
                    break;
                Kill(toKill[i], VillagerLossType.Death, reason.key, contextType, contextId);
            }
        }

        /// <summary>
        /// Death outcome; subclasses override it to change what happens to a picked villager.
        /// </summary>
        protected virtual void Kill(Villager villager, VillagerLossType type, string reason, EffectContextType contextType, int contextId)
            => villager.Die(type, reason);

        /// <summary>
        /// A villager can be picked if it is alive and, when a race is set, belongs to that race.
        /// </summary>
        protected virtual bool CanBePicked(Villager villager)
        {
            if (specificRace != null && villager.raceModel != specificRace)
                return false;
            return villager.state.isAlive;
        }

        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorVillagersDeath;

        public override bool HasImpactOn(BuildingModel building) => false;
    }


    [CreateAssetMenu(menuName = "Rendania/Effects/Villagers Perk")]
    public class VillagersPerkEffectModel : EffectModel
    {
        public VillagerPerkModel perk;

        public override bool IsPerk => true;
        public override bool IsPositive => perk.isPositive;

        protected override string FormatedDescription => TryFormat(description.Text, perk.displayName, perk.Description);
        protected override string GetDescriptionInfo => "{0} - perk name, {1} - perk description";

        /// <summary>
        /// Records the perk in the effects service and applies it to every villager present now.
        /// OnRemove reverses both steps.
        /// </summary>
        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.GrantVillagerPerk(perk.Name);
            foreach (Villager villager in SO.VillagersService.Villagers.Values)
                villager.ApplyOtherPerk(perk);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.RemoveVillagerPerk(perk.Name);
            foreach (Villager villager in SO.VillagersService.Villagers.Values)
                villager.RemoveOtherPerk(perk);
        }

        public override string GetAmountText() => perk.GetAmountText();

        protected override Sprite GetDefaultIcon() => perk?.Icon;
        protected override Color GetTypeColor() => GetDefaultColor();

        public override bool HasImpactOn(BuildingModel building) => false;
    }


    /// <summary>
    /// Only records the perk name in the food perk list; it doesn't touch any villager directly.
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Villagers Food Perk")]
    public class VillagersFoodPerkEffectModel : EffectModel
    {
        public VillagerPerkModel perk;

        public override bool IsPerk => true;
        public override bool IsPositive => perk.isPositive;

        protected override string FormatedDescription => TryFormat(description.Text, perk.displayName, perk.Description);
        protected override string GetDescriptionInfo => "{0} - perk name, {1} - perk description";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.villagersFoodPerks.Add(perk.Name);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.villagersFoodPerks.Remove(perk.Name);

        public override string GetAmountText() => perk?.GetAmountText();

        protected override Sprite GetDefaultIcon() => perk?.Icon;
        protected override Color GetTypeColor() => GetDefaultColor();

        public override bool HasImpactOn(BuildingModel building) => false;
    }


    /// <summary>
    /// Passes the building and perk pair to the workplaces service, and OnRemove removes the same
    /// pair.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Workplace Perk")]
    public class WorkplacePerkEffectModel : EffectModel
    {
        public BuildingModel building;
        public VillagerPerkModel perk;

        public override bool IsPerk => true;
        public override bool IsPositive => perk.isPositive;

        protected override string FormatedDescription => TryFormat(description.Text, building.displayName, perk.displayName, perk.Description);
        protected override string GetDescriptionInfo => "{0} - building name, {1} - perk name, {2} - perk description";


        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.WorkplacesService.AddPerk(building, perk);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.WorkplacesService.RemovePerk(building, perk);

        public override string GetAmountText() => perk.GetAmountText();

        protected override Sprite GetDefaultIcon() => perk?.Icon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorWorkplacePerk;
        /// <summary>
        /// The parameter hides the field, so this.building is needed to compare against the
        /// configured building.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building == this.building;
    }


    /// <summary>
    /// Adds amount to one of three speed factors chosen by type, and OnRemove subtracts the same
    /// amount. The effect counts as positive only when amount is above zero.
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Villagers Speed")]
    public class VillagersSpeedEffectModel : EffectModel
    {
        public float amount;
        public VillagerSpeedRewardType type;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount as %";

        private EffectsState Effects => SO.StateService.Effects;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            switch (type)
            {
                case VillagerSpeedRewardType.Global:
                    Effects.globalSpeedFactor += amount;
                    break;
                case VillagerSpeedRewardType.Roads:
                    Effects.roadsSpeedFactor += amount;
                    break;
                case VillagerSpeedRewardType.OffRoads:
                    Effects.offroadSpeedFacotr += amount;
                    break;
                default:
                    // A type that isn't handled throws here, and OnRemove throws the same way.
                    throw new NotImplementedException(type.ToString());
            }
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            switch (type)
            {
                case VillagerSpeedRewardType.Global:
                    Effects.globalSpeedFactor -= amount;
                    break;
                case VillagerSpeedRewardType.Roads:
                    Effects.roadsSpeedFactor -= amount;
                    break;
                case VillagerSpeedRewardType.OffRoads:
                    Effects.offroadSpeedFacotr -= amount;
                    break;
                default:
                    throw new NotImplementedException(type.ToString());
            }
        }

        public override string GetAmountText() => GetPercentage(amount, true, true);
        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorVillagerSpeed;

        public override bool HasImpactOn(BuildingModel building) => false;
    }


    /// <summary>
    /// Adds amount to the break time rate and subtracts it on removal; a negative amount counts as
    /// positive.
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Villagers Break Time Rate")]
    public class VillagersBreakTimeRateEffectModel : EffectModel
    {      
        public float amount;
        public override bool IsPerk => true;
        public override bool IsPositive => amount < 0;

        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)            
            => SO.StateService.Effects.villagersBreakTimeRate += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.villagersBreakTimeRate -= amount;

        public override string GetAmountText() => GetPercentage(amount, false, false);

        public override string GetRawAmountText() => GetPercentage(amount, false, false);

        public override float GetFloatAmount() => amount;

        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => GetAmountColor(amount, true);

        /// <summary>
        /// Reports impact on every house model.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building is HouseModel;
    }


    /// <summary>
    /// Adds a timed water income entry that fires every interval seconds. Its per-minute figure is
    /// round(amount * 60 / interval): amount 2 and interval 10 give 12.
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Water Per Minute")]
    public class WaterPerMinEffectModel : EffectModel, IValidable
    {
        public WaterModel water;
        public int amount;
        public float interval = 10;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription => TryFormat(description.Text, water.GetNameWithIcon(), GetPerMinAmount());
        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount per min";

        /// <summary>
        /// Each apply adds a new entry whose first tick is one interval after the current game
        /// time, together with the nested context values from the base class.
        /// </summary>
        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.StateService.Effects.waterPerMinute.Add(new TimedGoodsEffectState
            {
                model = Name,
                contextType = GetNestedContextType(contextType),
                contextModel = GetNestedContextModel(contextType, contextModel),
                contextId = contextId,
                nextTick = GameTime + interval
            });

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // Removes the first entry whose model matches this effect's name, whatever its
            // context.
            TimedGoodsEffectState state = SO.StateService.Effects.waterPerMinute.Find(g => g.model == Name);
            SO.StateService.Effects.waterPerMinute.Remove(state);        
        }

        public override string GetAmountText() => GetText(Texts.Effects.PerMinute, GetPerMinAmount());

        /// <summary>
        /// The second format section makes negative values print without a minus sign.
        /// </summary>
        public override string GetRawAmountText() => string.Format("{0:0;0;}", GetPerMinAmount());

        int GetPerMinAmount()
            => Mathf.RoundToInt(amount * 60 / interval);

        public override int GetIntAmount() => GetPerMinAmount();
        protected override Sprite GetDefaultIcon() => water?.Icon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorGoodPerMin;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Reports a problem when amount isn't positive and returns null when there are none.
        /// </summary>
        List<string> IValidable.GetProblems()
        {
            if (amount <= 0)
                return new() { "Amount must be positive" };
            return null;
        }
    }


    /// <summary>
    /// Grants amount wildcard picks; with no OnRemove override, removing it doesn't take back picks
    /// already granted.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Wildcard Pick")]
    public class WildcardPickEffectModel : EffectModel
    {
        public int amount = 1;
        public override bool IsPerk => false;
        public override bool IsPositive => true;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.EffectsService.GrantWildcardPick(amount);
        public override string GetAmountText() => amount.ToString();

        public override int GetIntAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonPositive;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Not offered while any tutorial runs in the current biome.
        /// </summary>
        protected override bool Fits() 
            => base.Fits() && !SO.TutorialService.IsAnyTutorial(SO.BiomeService.CurrentBiome);
    }

    [CreateAssetMenu(menuName = "Rendania/Effects/VillagerDeathEffectBlock")]
    public class VillagerDeathEffectBlockEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override bool IsPositive => true;

        /// <summary>
        /// Registers this effect's name as a block on villager deaths, and OnRemove takes the block
        /// away by the same name.
        /// </summary>
        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.EffectsService.BlockVillagerDeathEffect(Name);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.EffectsService.RemoveVillagerDeathEffectBlock(Name);

        public override string GetAmountText() => null;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;
    }

    /// <summary>
    /// Reuses the whole death selection logic, but each picked villager leaves instead of dying.
    /// </summary>
    [CreateAssetMenu(menuName = "Rendania/Effects/Villagers Leaving")]
    public class VillagersLeavingEffectModel : VillagersDeathEffectModel
    {
        /// <summary>
        /// Only the reason is passed on; the loss type and context are ignored.
        /// </summary>
        protected override void Kill(Villager villager, VillagerLossType type, string reason, EffectContextType contextType,
            int contextId)
            => villager.Leave(reason);

        /// <summary>
        /// Skips villagers that are already leaving, so the same villager isn't picked twice.
        /// </summary>
        protected override bool CanBePicked(Villager villager) => base.CanBePicked(villager) && !villager.state.isLeaving;

    }
}
