using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The panel of a picked workshop: the building's panel with the workshop's recipes
    /// </summary>
    public class WorkshopPanel : BuildingPanel
    {
        [SerializeField] List<WorkshopRecipeSlot> recipesSlots;

        Workshop workshop;

        protected override void Start()
        {
            base.Start();
            GameInputService.PickedObject.Where(o => o is Workshop).Subscribe(o => Show((Workshop)o)).AddTo(this);
        }

        public void Show(Workshop workshop)
        {
            this.workshop = workshop;
            SetUpBuilding(workshop);
            SetUpRecipes();
        }

        /// <summary>
        /// In the order of their priority, as the workshop makes them.
        /// </summary>
        void SetUpRecipes()
        {
            var i = 0;
            foreach (var recipe in workshop.state.recipes.OrderBy(r => r.prio))
                this.GetOrCreate(recipesSlots, i++).SetUp(workshop, recipe, _ => SetUpRecipes());
            this.HideRest(recipesSlots, i);
        }

        protected override void OnUpdate()
        {
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            this.EnsureArray(recipesSlots, out recipesSlots, "Content/RecipesPanel");
        }
    }
}
