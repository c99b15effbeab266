using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A level of the hearth's hub; index is its place in Settings.hubsTiers
  /// </summary>
  [CreateAssetMenu(menuName = "Rendania/Buildings/Hub Tier")]
  public class HubTier : SO
  {
    public int index;
    public LocaText displayName;
  }
}
