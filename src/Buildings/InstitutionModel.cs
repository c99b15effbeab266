/*
 * Asset for an institution: the recipes it serves and its listed active effects.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Institution")]
  public class InstitutionModel : BuildingModel
  {
    public InstitutionRecipeModel[] recipes;
    public EffectModel[] activeEffects;
  }
}
