namespace Rendania.Buildings
{
    // A building whose level rises by upgrades; what they bought stays in its state
    public abstract class UpgradableBuilding : Building
    {
        public UpgradableBuildingModel UpgradableModel => BuildingModel as UpgradableBuildingModel;
    }
}
