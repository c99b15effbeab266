namespace Rendania.Buildings
{
  /// <summary>
  /// A building whose level rises by upgrades; what they bought stays in its state
  /// </summary>
  public abstract class UpgradableBuilding : Building
  {
    public UpgradableBuildingModel UpgradableModel => BuildingModel as UpgradableBuildingModel;
  }
}
