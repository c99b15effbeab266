/*
 * Asset for the seal: the kits it is completed with, one by one.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Seal")]
  public class SealModel : BuildingModel
  {
    public SealKitModel[] kits;
  }
}
