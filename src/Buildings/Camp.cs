using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A camp of the woodcutters, who cut down the trees marked around it
  /// </summary>
  public class Camp : ProductionBuilding
  {
    public CampModel model;
    public ProductionBuildingState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    public override ProductionBuildingState ProductionState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (CampModel)model;
      this.state = (ProductionBuildingState)state;
      base.SetUp(model, state);
    }
  }
}
