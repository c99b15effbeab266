/*
 * Grants a building blueprint. Applying unlocks the building in the current game's content, the
 * description is built from the building's name and description, and the icon comes from the
 * building. Workshops and institutions can also be clicked to request a preview, and buildings
 * that the biome lists as obligatory blueprints are never drawn.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Building")]
    public class BuildingEffectModel : BaseBuildingEffectModel
    {
        public bool showBlueprintTooltip = true;

        public override bool IsPerk => false;
        public override bool IsPositive => true;
        public override bool CanInteract => HasPreview();
        /// <summary>
        /// Looks up the localized text by key rather than using Text, and passes null for both
        /// arguments when no building is set.
        /// </summary>
        protected override string FormatedDescription => GetText(description.key, building?.displayName, building?.Description);
        protected override string GetDescriptionInfo => "{0} - building name, {1} - building description";

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
        {
            SO.GameContentService.Unlock(building);
        }

        public override string GetAmountText()
        {
            return "";
        }

        protected override Sprite GetDefaultIcon()
        {
            return building?.icon;
        }

        protected override Color GetTypeColor()
        {
            return SO.Settings.RewardColorBuildings;
        }

        public override bool HasImpactOn(BuildingModel building)
        {
            return false;
        }

        public override void Interact()
        {
            SO.BlackboardService.OnBuildingPreviewRequested.OnNext(building);
        }

        private bool HasPreview()
        {
            return building is WorkshopModel || building is InstitutionModel;
        }

        public override bool CanBeDrawn()
        {
            return base.CanBeDrawn() && !SO.BiomeService.Blueprints.obligatoryBlueprints.Contains(building);
        }
    }
}
