/*
 * Asset for a hearth: its sacrifice recipes and its longest burning time.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Hearth")]
  public class HearthModel : BuildingModel
  {
    public HearthSacrificeRecipe[] sacrificeRecipes;
    public float maxBurningTime;
  }
}
