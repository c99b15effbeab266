using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A field of a farm, one field of the map in size
  /// </summary>
  public class Farmfield : Building
  {
    public FarmfieldModel model;
    public FarmfieldState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;

    /// <summary>
    /// A field cloned from its prefab joins the game scene, as the buildings do.
    /// </summary>
    public override void SetUp(BuildingModel model, BuildingState state)
    {
      transform.SetParent(GameController.transform);
      this.model = (FarmfieldModel)model;
      this.state = (FarmfieldState)state;
    }
  }
}
