/*
 * While active, blocks favoring under this effect's name, and lifts that block on removal. It
 * counts as a negative perk with no amount text, the override icon and the common negative colour.
 * No building is reported as affected.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Favoring Block")]
    public class FavoringBlockEffectModel : EffectModel
    {
        public override bool IsPerk => true;

        public override bool IsPositive => false;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.BlockFavoring(Name);
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.EffectsService.RemoveFavoringBlock(Name);
        }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;

        public override bool HasImpactOn(BuildingModel building) => false;

        /// <summary>
        /// Drawable only while favoring is not already blocked, so this effect is not offered while
        /// a block is in force.
        /// </summary>
        protected override bool Fits() => base.Fits() && !SO.EffectsService.IsFavoringBlocked();
    }
}
