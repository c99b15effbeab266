/*
 * Grants a wild reputation pick, or takes away a pick charge when remove is set. The same flag
 * makes IsPositive false and picks the colour by passing -1 or 1 as the amount.
 */
using Rendania.Buildings;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Extra Reputation Pick")]
    public class ExtraReputationPickEffectModel : EffectModel
    {
        public bool remove;

        public override bool IsPerk => false;

        public override bool IsPositive => !remove;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            // The early return keeps a removing effect from also granting a wild pick.
            if (remove)
            {
                SO.ReputationRewardsService.RemovePickCharge();
                return;
            }

            SO.ReputationRewardsService.GrantWildPick();
        }

        public override string GetAmountText() => null;

        protected override UnityEngine.Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => GetAmountColor(remove ? -1 : 1, false);

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
