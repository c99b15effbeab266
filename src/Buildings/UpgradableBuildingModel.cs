namespace Rendania.Buildings
{
    // A building whose level rises by upgrades
    public abstract class UpgradableBuildingModel : BuildingModel
    {
    }
}
