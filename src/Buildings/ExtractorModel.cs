/*
 * Asset of an extractor: its recipes, of which the extractor only uses the first, and the water it
 * draws.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Extractor")]
  public class ExtractorModel : BuildingModel
  {
    public WorkshopRecipeModel[] recipes;
    public WaterModel water;
  }
}
