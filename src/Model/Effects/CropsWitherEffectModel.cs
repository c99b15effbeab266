/*
 * When applied, pushes a single request onto the game blackboard's OnCropsWitherRequested stream;
 * whatever subscribes to it does the withering. The effect is not a perk and defines no removal
 * step here, so it acts as a one-off event with nothing stored to undo.
 */
using Rendania.Buildings;
using UniRx;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/CropsWither")]
    public class CropsWitherEffectModel : EffectModel
    {
        public override bool IsPerk => false;
        public override bool IsPositive => false;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.GameBlackboardService.OnCropsWitherRequested.OnNext(Unit.Default);
        }

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonNegative;

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
