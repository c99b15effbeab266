/*
 * Asset for a storage building; it adds nothing to the base model.
 */
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Storage")]
  public class StorageModel : BuildingModel
  {
  }
}
