/*
 * Asset of a camp, holding the camp recipes it offers.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Camp")]
  public class CampModel : BuildingModel
  {
    public CampRecipeModel[] recipes;
  }
}
