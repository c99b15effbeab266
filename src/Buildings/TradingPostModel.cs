/*
 * Asset for a trading post; it adds nothing to the base model.
 */
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Trading Post")]
  public class TradingPostModel : BuildingModel
  {
  }
}
