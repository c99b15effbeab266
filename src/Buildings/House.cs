using Rendania.Characters.Villagers;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A house: villagers live in it up to its capacity
  /// </summary>
  public class House : Building
  {
    public HouseModel model;
    public HouseState state;

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (HouseModel)model;
      this.state = (HouseState)state;
    }

    /// <summary>
    /// Below zero when it holds more villagers than it may.
    /// </summary>
    public int GetPlacesLeft() => EffectsService.GetHouseCapacity(this) - state.residents.Count;

    public void Join(Villager villager)
    {
      state.residents.Add(villager.Id);
      villager.state.house = Id;
    }

    public void Leave(Villager villager)
    {
      state.residents.Remove(villager.Id);
      villager.state.house = 0;
    }

    protected override void OnRemoved()
    {
      foreach (var resident in state.residents.ToArray())
        Leave(VillagersService.GetVillager(resident));
    }
  }
}
