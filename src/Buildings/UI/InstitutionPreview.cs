/*
 * Shows an institution: fills one recipe slot per recipe and one effect slot per active effect,
 * then runs the shared building preview with the institution as the building. Slots are reused or
 * created by index, and the unused ones are hidden.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Services;
using Rendania.View.HUD;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class InstitutionPreview : BuildingPreview
    {
        [SerializeField]
        List<InstitutionRecipePreview> recipesSlots;

        [SerializeField]
        List<InstitutionEffectSlot> activeEffectsSlots;

        InstitutionModel institution;


        public void Show(InstitutionModel institution)
        {
            this.institution = institution;
            SetUpRecipesButtons();
            SetUpActiveEffectsSlots();
            // Called after the slots are filled, so the layout rebuild at the end of ShowPreview
            // includes them.
            ShowPreview(institution);
        }

        /// <summary>
        /// CountWorkplaces reads this field, so it must be stored before ShowPreview runs.
        /// </summary>
        protected override int CountWorkplaces() => institution.workplaces.Length;

        void SetUpRecipesButtons()
        {
            int recipesUsed = 0;
            foreach (var recipe in institution.recipes)
                recipesSlots.GetOrCreate(recipesUsed++).SetUp(recipe);

            // Hides the slots from index recipesUsed onward that were left over from a building
            // with more recipes.
            recipesSlots.HideRest(recipesUsed);
        }

        void SetUpActiveEffectsSlots()
        {
            int i = 0;
            foreach (var effectModel in institution.activeEffects)
                activeEffectsSlots.GetOrCreate(i++).SetUp(effectModel);
            
            activeEffectsSlots.HideRest(i);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureArray(activeEffectsSlots, out activeEffectsSlots);
            this.EnsureArray(recipesSlots, out recipesSlots);
        }
    }
}
