using Cysharp.Threading.Tasks;
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// Moves a building the player picked to where the player puts it down, for its moving cost
  /// </summary>
  public class BuildingMover : Serviceable
  {
    public void MoveBuilding(Building building) => Move(building).Forget();

    async UniTaskVoid Move(Building building)
    {
      if (ConstructionService.HasMovingCost(building))
        StorageService.Remove(building.BuildingModel.movingCost.ToGood(), building.ModelName, building.Id, StorageOperationType.BuildingMove);

      ModeService.BuildingMovingMode.Value = true;
      if (!await building.Move() && ConstructionService.HasMovingCost(building))
        StorageService.Store(building.BuildingModel.movingCost.ToGood(), building.ModelName, building.Id, StorageOperationType.BuildingMoveRefund);
      ModeService.BuildingMovingMode.Value = false;
    }
  }
}
