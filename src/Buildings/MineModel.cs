/*
 * Asset for a mine: its recipes, of which only the first is made.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Mine")]
  public class MineModel : BuildingModel
  {
    public WorkshopRecipeModel[] recipes;
  }
}
