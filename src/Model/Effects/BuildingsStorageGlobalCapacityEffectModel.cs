/*
 * Grants extra storage capacity to all buildings through one global value in the effects service:
 * apply passes amount and remove passes its negation. Any building with production storage is
 * reported as impacted, and the description shows the unsigned amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Buildings Storage Global Capacity")]
    public class BuildingsStorageGlobalCapacityEffectModel : EffectModel
    {
        [Tooltip("Flat amount. Stacks. Sum caped at 1. 10 will increase capacity of all existing and new buildings by 10")]
        public int amount = 5;

        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.GrantBuildingsStorageGlobalCapacity(amount);
        }

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            // The negated call cancels the apply only if amount is unchanged in between. With the
            // default 5, apply adds 5 and removal adds -5.
            SO.EffectsService.GrantBuildingsStorageGlobalCapacity(-amount);
        }

        public override string GetAmountText()
        {
            return $"{amount:+0;‑0;}";
        }

        public override string GetRawAmountText()
        {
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
            // Unlike the per-building variant, impact depends on the building's
            // HasProductionStorage flag rather than on model identity.
            return building.HasProductionStorage;
        }
    }
}
