/*
 * Adds amount to the shared constructionSpeed in game state on apply and subtracts it on remove.
 * Stacked copies add up, and each removal undoes exactly its own share; for example, two copies of
 * 0.25 leave constructionSpeed 0.5 higher until both are removed. Only a positive amount counts as
 * positive.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Construction Speed")]
    public class ConstructionRateEffectModel : EffectModel
    {
        public float amount;
        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;
        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());
        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.constructionSpeed += amount;

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.StateService.Effects.constructionSpeed -= amount;

        public override string GetAmountText() => GetPercentage(amount);
        public override float GetFloatAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;
        protected override Color GetTypeColor() => GetAmountColor(amount);
        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
