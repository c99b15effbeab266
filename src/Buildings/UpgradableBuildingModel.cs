namespace Rendania.Buildings
{
  /// <summary>
  /// A building whose level rises by upgrades
  /// </summary>
  public abstract class UpgradableBuildingModel : BuildingModel
  {
  }
}
