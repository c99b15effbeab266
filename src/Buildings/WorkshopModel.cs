/*
 * Workshop building asset that lists its recipes, its water and an optional rainpunk part.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Workshop")]
  public class WorkshopModel : BuildingModel
  {
    public WorkshopRecipeModel[] recipes;

    public override bool IsProductionBuilding => true;
    public WaterModel water;
    [AllowedNull] public RainpunkModel rainpunk;

    /// <summary>
    /// Returns the grade of the first recipe whose product is the good, or null when no recipe
    /// makes it.
    /// </summary>
    public override RecipeGradeModel GetGradeOf(GoodModel good) =>
      Array.Find(recipes, r => r.producedGood.good == good)?.grade;
  }
}
