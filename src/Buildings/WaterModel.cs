/*
 * Data asset for a kind of water: its icon, its localized name and its good.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  [CreateAssetMenu(menuName = "Rendania/Water")]
  public class WaterModel : SO
  {
    public Sprite icon;
    public LocaText displayName;
    public GoodModel good;

    public Sprite Icon => icon;

    /// <summary>
    /// The sprite tag uses the lowercased asset name.
    /// </summary>
    public string GetNameWithIcon() => "<sprite name=\"" + Name.ToLowerInvariant() + "\"> " + displayName.Text;
  }
}
