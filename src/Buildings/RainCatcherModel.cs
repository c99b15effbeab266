/*
 * Asset for a rain catcher: its recipes and the water kind whose tanks it fills.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Rain Catcher")]
  public class RainCatcherModel : BuildingModel
  {
    public WorkshopRecipeModel[] recipes;
    public WaterModel water;
  }
}
