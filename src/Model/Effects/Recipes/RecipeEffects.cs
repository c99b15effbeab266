/*
 * Turns a recipe pick into a change to game state: RecipeEffectModel is the effect that players
 * see, and it hands applying, removing, icon and building checks to one RecipeReward. Each
 * RecipeReward subclass handles one kind of building: farms, collectors or workshops. On apply, a
 * reward adds the recipe to every matching building that lacks it and then registers the pair with
 * RecipesService. On remove, it strips the recipe from those buildings and then unregisters it.
 * The effect model's unlock and fitness checks work through AffectedBuilding, so a serialized
 * recipe reward must be set before any of them run.
 */
using Rendania.Buildings;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Recipes
{
    /// <summary>
    /// Recipe reward effect; it counts as a positive perk and has no amount text.
    /// </summary>
    [CreateAssetMenuAttribute(menuName = "Rendania/Effects/Recipe")]
    public class RecipeEffectModel : EffectModel
    {
        /// <summary>
        /// Must be assigned: every member except GetDefaultIcon reads it without a null check.
        /// </summary>
        public RecipeReward recipe;

        /// <summary>
        /// When set, the recipe is offered during an active game only if its building is already
        /// unlocked in the current game content.
        /// </summary>
        [SerializeField] bool HasToBePicked;

        public override bool IsPerk => true;
        public override bool IsPositive => true;

        /// <summary>
        /// Fills {0} with the grade icon tag from GetGradeText.
        /// </summary>
        protected override string FormatedDescription => TryFormat(description.Text, GetGradeText());
        protected override string GetDescriptionInfo => "{0} - recipe grade";
        BuildingModel AffectedBuilding => recipe.AffectedBuilding;

        protected override void OnApply(EffectContextType contextType, string contextModel, int contextId)
            => recipe.OnApply();

        protected override void OnRemove(EffectContextType contextType, string contextModel, int contextId)
            => recipe.OnRemove();

        public override string GetAmountText() => null;

        protected override Sprite GetDefaultIcon() => recipe?.GetIcon();
        protected override Color GetTypeColor() => SO.Settings.RewardColorRecipe;

        public override bool HasImpactOn(BuildingModel building) => recipe.HasImpactOn(building);

        /// <summary>
        /// Every check must pass: the base check, then the building must be in the meta content
        /// building list, and then, when HasToBePicked is set and a game is running, the building
        /// must be unlocked in game content.
        /// </summary>
        public override bool IsUnlocked()
        {
            if (!base.IsUnlocked())
                return false;

            if (!SO.MetaStateService.Content.buildings.Contains(AffectedBuilding.Name))
                return false;

            if (HasToBePicked && IsGameActive && !SO.GameContentService.IsUnlocked(AffectedBuilding))
                return false;

            return true;
        }

        /// <summary>
        /// On top of the base fit, the fitness service must accept the affected building.
        /// </summary>
        protected override bool Fits()
            => base.Fits() && SO.FitnessService.Fits(AffectedBuilding);

        /// <summary>
        /// Builds an inline sprite tag from the lower-cased grade name; a grade named "Gold" gives
        /// "&lt;sprite name=gold&gt;".
        /// </summary>
        string GetGradeText()
            => $"<sprite name={recipe.Grade.Name.ToLowerInvariant()}>";
    }

    /// <summary>
    /// Adds a recipe to a single building model; subclasses supply the grade, the building, and how
    /// the recipe enters and leaves the building state.
    /// </summary>
    public abstract class RecipeReward : Serviceable
    {
        public abstract RecipeGradeModel Grade { get; }
        public abstract BuildingModel AffectedBuilding { get; }

        public abstract void OnApply();
        public abstract void OnRemove();

        public abstract Sprite GetIcon();
        public abstract bool HasImpactOn(BuildingModel building);
    }

    public class FarmRecipeReward : RecipeReward
    {
        [SerializeField] FarmModel farm;
        [SerializeField] FarmRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => farm;

        /// <summary>
        /// Adds the recipe to each existing farm of this model and then registers the pair with
        /// RecipesService.
        /// </summary>
        public override void OnApply()
        {
            foreach (FarmState state in StateService.Buildings.farms)
            {
                if (state.model != farm.Name)
                    continue;
                // Skips farms that already hold the recipe, so applying twice never creates a
                // duplicate RecipeState.
                if (state.recipes.Any(r => r.model == recipe.Name))
                    continue;
                state.recipes.Add(new RecipeState(recipe.Name));
            }

            RecipesService.AddRecipe(farm.Name, recipe.Name);
        }

        public override void OnRemove()
        {
            foreach (FarmState state in StateService.Buildings.farms)
            {
                if (state.model != farm.Name)
                    continue;
                // Removes every RecipeState with this recipe name, including any duplicates.
                state.recipes.RemoveAll(r => r.model == recipe.Name);
            }

            RecipesService.RemoveRecipe(farm.Name, recipe.Name);
        }


        /// <summary>
        /// Returns null if the recipe, its produced good or the good is missing.
        /// </summary>
        public override Sprite GetIcon() => recipe?.producedGood?.good?.icon;
        public override bool HasImpactOn(BuildingModel building) => building == farm;
    }

    public class CollectorRecipeReward : RecipeReward
    {
        [SerializeField] CollectorModel collector;
        [SerializeField] CollectorRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => collector;

        /// <summary>
        /// Same flow as the farm reward, but over collector states: add the recipe where it is
        /// absent, then register it.
        /// </summary>
        public override void OnApply()
        {
            foreach (CollectorState state in StateService.Buildings.collectors)
            {
                if (state.model != collector.Name)
                    continue;
                if (state.recipes.Any(r => r.model == recipe.Name))
                    continue;
                state.recipes.Add(new RecipeState(recipe.Name));
            }
            RecipesService.AddRecipe(collector.Name, recipe.Name);
        }

        public override void OnRemove()
        {
            foreach (CollectorState state in StateService.Buildings.collectors)
            {
                if (state.model != collector.Name)
                    continue;
                state.recipes.RemoveAll(r => r.model == recipe.Name);
            }

            RecipesService.RemoveRecipe(collector.Name, recipe.Name);
        }

        public override Sprite GetIcon() => recipe?.producedGood?.good?.icon;
        public override bool HasImpactOn(BuildingModel building) => building == collector;
    }

    /// <summary>
    /// Unlike farms and collectors, applying works on live Workshop objects through AddNewRecipe
    /// rather than writing state directly, and it matches them by model reference instead of by
    /// name.
    /// </summary>
    public class WorkshopRecipeReward : RecipeReward
    {
        [SerializeField] WorkshopModel workshop;
        [SerializeField] WorkshopRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => workshop;

        public override void OnApply()
        {
            // First pass covers finished workshops.
            foreach (Workshop workshop in BuildingsService.Workshops.Values)
            {
                if (workshop.model != this.workshop)
                    continue;
                if (workshop.state.recipes.Any(r => r.model == recipe.Name))
                    continue;
                workshop.AddNewRecipe(recipe);
            }

            // Second pass covers entries in Constructions, and the type pattern keeps only
            // workshops.
            foreach (var con in BuildingsService.Constructions.Values)
            {
                if (con is not Workshop workshop)
                    continue;

                if (workshop.model != this.workshop)
                    continue;

                // The recipe check is repeated here, so a workshop found in both passes still gets
                // the recipe only once.
                if (workshop.state.recipes.Any(r => r.model == recipe.Name))
                    continue;

                workshop.AddNewRecipe(recipe);
            }

            RecipesService.AddRecipe(workshop.Name, recipe.Name);
        }

        /// <summary>
        /// Removal edits WorkshopState lists directly and matches them by model name.
        /// </summary>
        public override void OnRemove()
        {
            foreach (WorkshopState state in StateService.Buildings.workshops)
            {
                if (state.model != workshop.Name)
                    continue;
                state.recipes.RemoveAll(r => r.model == recipe.Name);
            }

            RecipesService.RemoveRecipe(workshop.Name, recipe.Name);
        }

        public override Sprite GetIcon() => recipe?.producedGood?.good?.icon;
        public override bool HasImpactOn(BuildingModel building) => building == workshop;
    }
}
