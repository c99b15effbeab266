/*
 * Serializable save state of a workshop: the recipes-building base keeps its productions, and this
 * adds stored ingredients, recipe settings, the rain engine unlock and engine levels.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  [Serializable]
  public class WorkshopState : RecipesBuildingState<WorkshopProductionState>
  {
    public GoodsCollection ingredientsStorage = new GoodsCollection();
    /// <summary>
    /// The workshop panel shows these sorted by prio, not in list order.
    /// </summary>
    public List<WorkshopRecipeState> recipes = new List<WorkshopRecipeState>();
    public bool rainpunkUnlocked;

    /// <summary>
    /// The current level of each of its engines.
    /// </summary>
    public List<int> enginesLevels = new List<int>();
  }
}
