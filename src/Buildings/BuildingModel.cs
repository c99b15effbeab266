/*
 * Shared data of every building kind, set in assets: texts, footprint, move and construction
 * costs, build speed and workplaces. A few derived checks come from these fields, such as whether
 * it must be built and whether moving costs anything. Kinds override IsProductionBuilding and
 * GetGradeOf.
 */
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// What every kind of building has: its name, texts and icon
  /// </summary>
  public abstract class BuildingModel : SO
  {
    public LocaText displayName;
    [SerializeField] protected LocaText description;
    public Sprite icon;
    public bool hideAsSource;
    public ProfessionModel profession;
    public LabelModel displayLabel;
    public BuildingTagModel[] tags;
    public BuildingCategoryModel category;

    [Header("Placing")]
    public Vector2Int size = Vector2Int.one;
    public bool movable;
    public GoodRef movingCost;
    public bool destroyableByEffects;

    [Header("Construction")]
    public GoodRef[] requiredGoods;
    public float constructionPerSec;

    [Header("Work")]
    public WorkplaceModel[] workplaces;
    public int storageCapacity;

    public string Description => description.Text;
    public ProfessionModel Profession => profession;
    /// <summary>
    /// At zero or below, Building.Restore finishes a fresh building at once instead of leaving a
    /// construction site.
    /// </summary>
    public bool RequiresConstruction => constructionPerSec > 0f;
    public int WorkplacesCount => workplaces.Length;

    /// <summary>
    /// Each tag becomes a sprite tag of its lower-cased name: a tag named Wood gives &lt;sprite
    /// name="wood"&gt;.
    /// </summary>
    public string GetTagsIconsText() => string.Concat(tags.Select(t => "<sprite name=\"" + t.Name.ToLowerInvariant() + "\">"));

    public string GetTagsListText() => string.Join(", ", tags.Select(t => t.displayName.Text));

    /// <summary>
    /// Moving costs something only with a good set and an amount above zero.
    /// </summary>
    public bool HasMovingCost() => movingCost != null && movingCost.good != null && movingCost.amount > 0;
    public virtual bool IsProductionBuilding => false;
    public bool HasProductionStorage => IsProductionBuilding;

    /// <summary>
    /// The grade of the recipe in which this building makes the good; null where it makes none.
    /// </summary>
    public virtual RecipeGradeModel GetGradeOf(GoodModel good) => null;
  }
}
