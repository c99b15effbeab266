/*
 * Registers the wrapped resolve effect globally through the resolve service on apply, and
 * unregisters the same instance on removal. Sign, colour and amount all come from the wrapped
 * effect. It is positive when resolve is above zero and uses the negative colour at zero or below.
 * Both the amount text and the int amount come from GetScalledAmount.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Global Resolve Effect")]
    public class GlobalResolveEffectEffectModel : EffectModel
    {
        public ResolveEffectModel effect;

        public override bool IsPerk => true;

        public override bool IsPositive => effect.resolve > 0;

        /// <summary>
        /// The shown description is the wrapped effect's own text, a space, and a localized detail
        /// line carrying the signed amount.
        /// </summary>
        protected override string FormatedDescription => GetFormatedDescription();
        /// <summary>
        /// The base description is visible only when formatDescription is off.
        /// </summary>
        protected override bool DescriptionVisable => !formatDescription;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.ResolveService.AddGlobalEffect(effect);
        }

        protected override void OnRemove(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.ResolveService.RemoveGlobalEffect(effect);
        }

        public override string GetAmountText() => effect.GetScalledAmount().ToString();

        public override int GetIntAmount() => effect.GetScalledAmount();

        /// <summary>
        /// The null-conditional returns no icon, rather than throwing, when no effect is assigned.
        /// </summary>
        protected override Sprite GetDefaultIcon() => effect?.icon;

        protected override Color GetTypeColor() =>
            effect.resolve <= 0
                ? SO.Settings.RewardColorNegativeResolveEffect
                : SO.Settings.RewardColorPositiveResolveEffect;

        private string GetFormatedDescription()
        {
            return effect.description.Text + " " + GetDetailDescription();
        }

        private string GetDetailDescription()
        {
            // The format puts a plus sign on positive values, so an amount of 3 is passed to the
            // localized text as +3.
            return GetText(
                "Reward_Generic_GlobalResolveEffect_Description",
                effect.GetScalledAmount().ToString("+0;‑0;")
            );
        }

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
