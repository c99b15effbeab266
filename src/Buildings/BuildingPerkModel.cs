using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A perk that a race's characteristic gives the buildings of a tag
  /// </summary>
  [CreateAssetMenu(menuName = "Rendania/Buildings/Perk")]
  public class BuildingPerkModel : SO
  {
    public LocaText displayName;
    public LocaText description;
    public Sprite icon;
    public bool isPositive = true;

    public bool IsPositive => isPositive;
    public string DisplayName => displayName.Text;

    public string GetDescription() => description.Text;

    public Sprite GetIcon() => icon;

    /// <summary>
    /// A perk has no amount of its own.
    /// </summary>
    public string GetAmountText() => null;

    /// <summary>
    /// The building keeps the perks it holds in its state; one perk given twice is held twice.
    /// </summary>
    public void Apply(Building building) => building.BuildingState.perks.Add(Name);

    public void Remove(Building building) => building.BuildingState.perks.Remove(Name);
  }
}
