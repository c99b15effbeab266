/*
 * Shows a workshop: fills one recipe preview per recipe, sizes the recipes container to the recipe
 * count, then runs the shared building preview, whose layout rebuild comes after the recipes.
 */
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    public class WorkshopPreview : BuildingPreview
    {
        [SerializeField]
        Rendania.View.SimpleVerticalResizer resizer;

        [SerializeField]
        List<WorkshopRecipePreview> recipesSlots;

        WorkshopModel workshop;


        public void Show(WorkshopModel workshop)
        {
            this.workshop = workshop;
            SetUpRecipesButtons();
            ShowPreview(workshop);
        }

        protected override int CountWorkplaces() => workshop.workplaces.Length;

        void SetUpRecipesButtons()
        {
            int recipesUsed = 0;
            foreach (var recipe in workshop.recipes)
                recipesSlots.GetOrCreate(recipesUsed++).SetUp(workshop, recipe);

            // The container is resized before the extra slots are hidden, using the number of
            // recipes shown, e.g. 4 recipes gives Resize(4).
            resizer.Resize(recipesUsed);

            recipesSlots.HideRest(recipesUsed);
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureComponent(resizer, out resizer, "Recipes");
            this.EnsureArray(recipesSlots, out recipesSlots);
        }
    }
}
