/*
 * Grants an extra cornerstone pick for the configured year, tagged with the view configuration's
 * name. It has no amount text and uses the override icon and the common positive reward colour.
 */
using Rendania.Buildings;
using Rendania.Model.ViewsConfigurations;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Extra Cornerstone Pick")]
    public class ExtraCornerstonePickEffectModel : EffectModel
    {
        /// <summary>
        /// Passed to GrantExtraPick together with viewConfiguration.Name. viewConfiguration has to
        /// be assigned before apply because OnApply reads its Name.
        /// </summary>
        public int year = 1;
        public CornerstonesViewConfiguration viewConfiguration;

        public override bool IsPerk => false;

        public override bool IsPositive => true;

        protected override void OnApply(
            EffectContextType contextType,
            string contextModel,
            int contextId
        )
        {
            SO.CornerstonesService.GrantExtraPick(year, viewConfiguration.Name);
        }

        public override string GetAmountText() => null;

        protected override UnityEngine.Sprite GetDefaultIcon() => overrideIcon;

        protected override Color GetTypeColor() => SO.Settings.RewardColorCommonPositive;

        public override bool HasImpactOn(BuildingModel building) => false;
    }
}
