/*
 * Base for a recipe row in a building's panel. Subclasses supply the recipe, its name, its product
 * and what the toggle does. SetUp stores the building and the recipe state, then fills in the name
 * and the product slot. The time is filled in separately through SetUpTime, with a value the
 * subclass passes in. Start wires the toggle's callback once.
 */
using Rendania.Model;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    /// <summary>
    /// A recipe of a building in its panel: its product, its time, and a toggle that switches it on or off
    /// </summary>
    public abstract class BaseRecipeSlot : GameMB
    {
        [SerializeField] protected TMP_Text nameText;
        [SerializeField] TMP_Text timeText;
        [SerializeField] GoodSlot productSlot;
        [SerializeField] Button toggle;

        protected ProductionBuilding building;
        protected RecipeState recipeState;

        protected virtual void Start() => toggle.AddCallback(OnToggleClicked);

        protected void SetUp(ProductionBuilding building, RecipeModel recipe, RecipeState state)
        {
            this.building = building;
            recipeState = state;
            // Runs after the building and recipe state are stored, so the overrides can read them.
            SetUpName();
            SetUpGood();
        }

        /// <summary>
        /// Shows the given time in seconds as a minutes-and-seconds timer.
        /// </summary>
        protected void SetUpTime(float time) => timeText.text = RichTextService.GetMinSecTimer(time);

        protected abstract RecipeModel GetRecipe();

        protected abstract void SetUpName();

        /// <summary>
        /// Subclasses may override this to fill the product slot some other way.
        /// </summary>
        protected virtual void SetUpGood() => productSlot.SetUp(GetProduct());

        protected abstract Good GetProduct();

        protected abstract void OnToggleClicked();

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(timeText, out timeText, "Time");
            this.EnsureComponent(productSlot, out productSlot, "Slots/FinishedGoodSlot");
            this.EnsureComponent(toggle, out toggle, "Toggle");
        }
    }
}
