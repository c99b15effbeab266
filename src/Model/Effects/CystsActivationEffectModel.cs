/*
 * Registers this effect's Name as a cysts activator with BlightService on apply, and removes the
 * registration under that same Name on remove. It carries no amount, so GetAmountText returns
 * null.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Cysts Activation")]
    public class CystsActivationEffectModel : EffectModel
    {
        public override bool IsPerk => true;
        public override bool IsPositive => false;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId) =>
            SO.BlightService.AddCystsActivator(Name);

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId) =>
            SO.BlightService.RemoveCystsActivator(Name);

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;
        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
