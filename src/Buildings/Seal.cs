using System.Linq;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// The seal of the sealed biome, completed kit by kit
  /// </summary>
  public class Seal : Building
  {
    public SealModel model;
    public SealState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (SealModel)model;
      this.state = (SealState)state;
    }

    public SealKitState GetFirstUncompletedKit() => state.kits.First(k => k.completedIndex < 0);
  }
}
