/*
 * Asset settings of a blight post: its recipes, a fuel amount and a time per cyst, and two
 * animation flag names, Wait and Fight by default.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Blight Post")]
  public class BlightPostModel : BuildingModel
  {
    public BlightPostRecipeModel[] recipes;
    public int fuelPerCyst = 1;
    public float timePerCyst = 10f;
    public string animWaitFlag = "Wait";
    public string animFightFlag = "Fight";
  }
}
