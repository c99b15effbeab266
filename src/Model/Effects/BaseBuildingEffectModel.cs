/*
 * Base for effects tied to one building model. It narrows IsUnlocked by the meta state's building
 * list and by the building's unlock state in the current game, and it narrows Fits by the fitness
 * service's check on that building.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects
{
    public abstract class BaseBuildingEffectModel : EffectModel
    {
        public BuildingModel building;

        [SerializeField] bool HasToBeUnlocked = true;

        [SerializeField] bool HasToBePicked;
        [SerializeField] bool CantToBePicked;

        public override bool IsUnlocked()
        {
            if (!base.IsUnlocked()) return false;
            if (HasToBeUnlocked && !SO.MetaStateService.Content.buildings.Contains(building.Name)) return false;

            // These two checks apply only while a game is active. With CantToBePicked, the effect
            // is hidden once the building is unlocked in this game; with HasToBePicked, it stays
            // hidden until then.
            if (CantToBePicked && IsGameActive && SO.GameContentService.IsUnlocked(building)) return false;
            if (HasToBePicked && IsGameActive && !SO.GameContentService.IsUnlocked(building)) return false;

            return true;
        }

        protected override bool Fits()
        {
            return base.Fits() && SO.FitnessService.Fits(building);
        }
    }
}
