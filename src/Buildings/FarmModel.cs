/*
 * Asset of a farm, holding the farm recipes it offers.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Farm")]
  public class FarmModel : BuildingModel
  {
    public FarmRecipeModel[] recipes;
  }
}
