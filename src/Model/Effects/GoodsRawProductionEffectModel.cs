/*
 * While active, adds amount to the raw production of the configured good: apply grants +amount and
 * removal grants -amount through the same call. A building counts as affected when the recipes
 * service reports it produces that good.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Raw Production")]
    public class GoodsRawProductionEffectModel : EffectModel
    {
        public GoodRef good;

        public override bool IsPerk => true;

        public override bool IsPositive => good.amount > 0;

        protected override string FormatedDescription =>
            TryFormat(description.Text, good.GetNameWithIcon(), GetRawAmountText());

        protected override string GetDescriptionInfo => "{0} - good name, {1} - amount";

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.EffectsService.GrantRawGoodProduction(good.Name, good.amount);

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        ) => SO.EffectsService.GrantRawGoodProduction(good.Name, -good.amount);

        /// <summary>
        /// Both texts put a plus sign on positive values, so 3 shows as +3. The raw text's negative
        /// section has no minus sign, so -2 shows there as 2.
        /// </summary>
        public override string GetAmountText() => good.amount.ToString("+0;‑0;");

        public override string GetRawAmountText() => good.amount.ToString("+0;0;");

        public override int GetIntAmount() => good.amount;

        protected override Sprite GetDefaultIcon() => good?.good?.icon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorRawProduction;

        public override bool HasImpactOn(BuildingModel building) =>
            SO.RecipesService.IsBuildingProducing(building.Name, good.Name);
    }
}
