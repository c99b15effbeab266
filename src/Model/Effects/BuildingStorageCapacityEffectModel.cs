/*
 * Grants extra storage capacity to one building model, keyed by its Name, through the effects
 * service: apply passes amount and remove passes its negation. Only that building model is
 * reported as impacted, and the description shows the building's name and the unsigned amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Building Storage Capacity")]
    public class BuildingStorageCapacityEffectModel : EffectModel
    {
        public BuildingModel building;

        [Tooltip("Flat amount. Stacks. Sum caped at 1. 10 will increase capacity of all existing and new buildings by 10")]
        public int amount = 5;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;
        protected override string FormatedDescription => TryFormat(description.Text, building.displayName.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - building name, {1} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            // Removal calls the same grant with -amount, so amount must stay unchanged while the
            // effect is active. For example, 5 adds 5 and removal adds -5.
            SO.EffectsService.GrantBuildingStorageCapacity(building.Name, amount);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.GrantBuildingStorageCapacity(building.Name, -amount);
        }

        public override string GetAmountText()
        {
            return $"{amount:+0;‑0;}";
        }

        public override string GetRawAmountText()
        {
            // Unsigned form for the description: 5 gives "5" and -3 gives "3".
            return $"{amount:0;0;}";
        }

        public override int GetIntAmount()
        {
            return amount;
        }

        protected override Sprite GetDefaultIcon()
        {
            return overrideIcon;
        }

        protected override Color GetTypeColor()
        {
            return GetAmountColor(amount, false);
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return this.building == building;
        }
    }
}
