/*
 * Asset for a building tag, holding only its localized display name.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Buildings/Tag")]
  public class BuildingTagModel : SO
  {
    public LocaText displayName;
  }
}
