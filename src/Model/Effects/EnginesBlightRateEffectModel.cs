/*
 * Adds amount to the shared enginesBlightRate in game state on apply and subtracts it on remove. A
 * negative amount counts as positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Engines Blight Rate")]
    public class EnginesBlightRateEffectModel : BaseRateAmountEffectModel
    {
        public override bool IsPositive => amount < 0;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.enginesBlightRate += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.enginesBlightRate -= amount;

        protected override Color GetTypeColor() => GetAmountColor(amount, true);

        /// <summary>
        /// Reports impact only for workshop models with the rainpunk flag set; every other building
        /// model gets false.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building is WorkshopModel w && w.rainpunk;
    }
}
