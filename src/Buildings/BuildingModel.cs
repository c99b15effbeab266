using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
    // What every kind of building has: its name, texts and icon
    public abstract class BuildingModel : SO
    {
        public LocaText displayName;
        [SerializeField] protected LocaText description;
        public Sprite icon;
        public bool hideAsSource;
        public ProfessionModel profession;
        public LabelModel displayLabel;
        public BuildingCategoryModel category;

        public string Description => description.Text;
        public ProfessionModel Profession => profession;
        public virtual bool IsProductionBuilding => false;
        public bool HasProductionStorage => IsProductionBuilding;

        /// <summary>
        /// The grade of the recipe in which this building makes the good; null where it makes none.
        /// </summary>
        public virtual RecipeGradeModel GetGradeOf( GoodModel good ) => null;
    }
}
