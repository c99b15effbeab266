/*
 * Asset of a collector, holding the collector recipes it offers.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Collector")]
  public class CollectorModel : BuildingModel
  {
    public CollectorRecipeModel[] recipes;
  }
}
