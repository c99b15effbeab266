using System.Linq;
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services.Effects
{
    // What a production gives once the effects' bonuses are added: the raw bonus of the good, then
    // the percentage bonuses of the building and the recipe's tags
    public class ProductionCalculator : Serviceable
    {
        EffectsState Effects => StateService.Effects;

        public Good GetResult( Building building, Good baseProduction ) =>
            Scale( baseProduction, Effects.buildingPercentageProductionBonus.GetSafe( building.ModelName ) );

        /// <summary>
        /// An extra production takes the building's extra bonus instead of its regular one.
        /// </summary>
        public Good GetResult( Building building, Good baseProduction, RecipeModel recipe, bool isExtra )
        {
            var buildingBonus = isExtra ? Effects.buildingPercentageExtraProductionBonus : Effects.buildingPercentageProductionBonus;
            return Scale( baseProduction, buildingBonus.GetSafe( building.ModelName )
                + recipe.tags.Sum( t => Effects.recipesTagsPercentageProductionBonus.GetSafe( t.Name ) ) );
        }

        /// <summary>
        /// 2 when the chance of an extra production, with the effects' bonus, comes up; else 1.
        /// </summary>
        public int GetProductionMultiplier( Building building, Villager villager, float extraChance ) =>
            RNG.Roll( extraChance + Effects.globalExtraProductionChanceBonus ) ? 2 : 1;

        Good Scale( Good good, float percentage ) =>
            new Good( good.name, Mathf.Max( 0, ( ( good.amount + Effects.rawGoodsProductionBonus.GetSafe( good.name ) ) * ( 1f + percentage ) ).RoundToIntMath() ) );
    }
}
