/*
 * Attaches a building perk to every building of one model. Applying registers the grant by name
 * with the effects service and then applies the perk to each existing building whose model is this
 * one; removing mirrors both steps. Text, amount and positivity come from the perk.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Building Perk")]
    public class BuildingPerkEffectModel : EffectModel
    {
        public BuildingModel building;
        public BuildingPerkModel perk;

        public override bool IsPerk => true;
        public override bool IsPositive => perk.IsPositive;
        protected override string FormatedDescription => TryFormat(description.Text, perk.DisplayName, perk.GetDescription(), building.displayName);
        protected override string GetDescriptionInfo => "{0} - perk name, {1} - perk description, {2} - building display name";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.GrantBuildingPerk(building.Name, perk.Name);
            // Matching is by model reference, so only buildings made from this exact BuildingModel
            // asset receive the perk.
            foreach (var b in SO.BuildingsService.Buildings.Values)
                if (b.BuildingModel == building)
                    perk.Apply(b);
        }
        
        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.EffectsService.RemoveBuildingPerk(building.Name, perk.Name);
            foreach (var b in SO.BuildingsService.Buildings.Values)
                if (b.BuildingModel == building)
                    perk.Remove(b);
        }

        public override string GetAmountText()
        {
            return perk.GetAmountText();
        }

        protected override Sprite GetDefaultIcon()
        {
            // Null-conditional here, so a missing perk yields no icon instead of an exception.
            return perk?.GetIcon();
        }

        protected override Color GetTypeColor()
        {
            return GetDefaultColor();
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return this.building == building;
        }
    }
}
