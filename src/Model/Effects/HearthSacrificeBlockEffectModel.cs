/*
 * While active, blocks hearth sacrifice under this effect's name, and removes that block on
 * removal. It is a negative perk with no amount text, the override icon and the common negative
 * colour.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Hearth Sacrifice Block")]
    public class HearthSacrificeBlockEffectModel : EffectModel
    {
        public override bool IsPerk => true;

        public override bool IsPositive => false;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.BlockHearthSacrifice(Name);
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.RemoveHearthSacrificeBlock(Name);
        }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        /// <summary>
        /// A hearth counts as affected only when it has at least one sacrifice recipe. A hearth
        /// with an empty recipe array, or any other building, gives false.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building)
        {
            return building is HearthModel hearth && hearth.sacrificeRecipes.Length > 0;
        }

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
    }
}
