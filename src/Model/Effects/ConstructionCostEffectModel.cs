/*
 * Adjusts construction cost through a rate held by EffectsService: applying grants amount and
 * removing grants -amount, so an apply and remove pair nets zero. A negative amount lowers costs
 * and counts as positive; for example, -0.2 adds -0.2 on apply and +0.2 on remove. The description
 * shows the percentage text of amount.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Construction Cost")]
    public class ConstructionCostEffectModel : EffectModel
    {
        public float amount;
        public override bool IsPerk => true;
        public override bool IsPositive => amount < 0;
        protected override string FormatedDescription => TryFormat(description.Text, GetRawAmountText());
        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.GrantConstructionCostRate(amount);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.EffectsService.GrantConstructionCostRate(-amount);

        public override string GetAmountText() => GetPercentage(amount);
        public override string GetRawAmountText() => GetPercentage(amount);
        public override float GetFloatAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => GetAmountColor(amount, true);
        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
