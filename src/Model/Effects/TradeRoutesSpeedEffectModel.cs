/*
 * Changes trade route speed by amount through the effects service. Removal grants the negated
 * amount instead of calling a separate method, so an apply/remove pair nets to zero. Like the
 * bonus rewards effect, it is drawn only when trade routes content fits.
 */
using Rendania.Buildings;
using System;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Trade Routes Speed")]
    public class TradeRoutesSpeedEffectModel : EffectModel
    {

        /// <summary>
        /// The inspector limits amount to between -5 and 5.
        /// </summary>
        [Range(-5, 5)]
        public float amount = 0.1f;
        public override bool IsPerk => true;
        public override bool IsPositive => amount > 0;

        protected override string FormatedDescription => TryFormat(description.Text, GetAmountText());

        protected override string GetDescriptionInfo => "{0} - amount as %";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => SO.EffectsService.GrantTradeRoutesSpeed(amount);

        /// <summary>
        /// Granting -amount reverses the earlier grant; an amount of 0.1 is undone by a grant of
        /// -0.1.
        /// </summary>
        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => SO.EffectsService.GrantTradeRoutesSpeed(-amount);

        public override string GetAmountText() => GetPercentage(amount, false, false);
        public override float GetFloatAmount() => amount;
        protected override Sprite GetDefaultIcon() => overrideIcon;

        /// <summary>
        /// The colour comes from the sign of amount, the same test IsPositive uses.
        /// </summary>
        protected override Color GetTypeColor() => GetAmountColor(amount, false);

        public override bool HasImpactOn(BuildingModel building) => false;

        public override bool CanBeDrawn()
            => base.CanBeDrawn() && SO.TradeRoutesService.IsTradeRoutesContentFitting();
    }
}
