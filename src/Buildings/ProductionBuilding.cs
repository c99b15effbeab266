using System.Collections.Generic;
using System.Linq;
using Rendania.Characters.Villagers;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A building where villagers work, one at each of its workplaces, and carts may serve it. What it
  /// makes waits in its production storage until someone carries it to the main storage.
  /// </summary>
  public abstract class ProductionBuilding : UpgradableBuilding
  {
    BuildingStorage productionStorage;

    public abstract ProductionBuildingState ProductionState { get; }

    public override UpgradableBuildingState UpgradableState => ProductionState.upgrades;
    public IEnumerable<int> Workers => ProductionState.workers;

    /// <summary>
    /// Null for the kinds that keep nothing they make.
    /// </summary>
    public BuildingStorage ProductionStorage => HasProductionStorage ? productionStorage ??= new BuildingStorage(this, ProductionState.production) : null;

    protected virtual bool HasProductionStorage => false;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      if (ProductionState.workers.Length != model.workplaces.Length)
        ProductionState.workers = new int[model.workplaces.Length];
    }

    /// <summary>
    /// The recipes of the model and those that the effects of this game added to it, by name.
    /// </summary>
    protected IEnumerable<string> GetRecipesOf(BuildingModel model, IEnumerable<RecipeModel> recipes) =>
      recipes.Select(r => r.Name).Concat(StateService.Gameplay.addedRecipes.GetSafe(model.Name) ?? new List<string>());

    public bool IsWorkplaceReserved(int workplace) => ProductionState.workers[workplace] != 0;

    public int CountWorkers() => Workers.Count(w => w != 0);

    /// <summary>
    /// The perks of the workplace come with the work.
    /// </summary>
    public virtual void Join(int workplace, Villager villager)
    {
      if (ProductionState.workers[workplace] != villager.Id)
        WorkplacesService.GetPerksFor(BuildingModel).ForEach(villager.ApplyOtherPerk);
      ProductionState.workers[workplace] = villager.Id;
    }

    public void Leave(Villager villager)
    {
      var workplace = System.Array.IndexOf(ProductionState.workers, villager.Id);
      if (workplace < 0)
        return;

      ProductionState.workers[workplace] = 0;
      WorkplacesService.GetPerksFor(BuildingModel).ForEach(villager.RemoveOtherPerk);
    }

    public void AddCart(int cartId) => ProductionState.carts.Add(cartId);

    public void RemoveCart(int cartId) => ProductionState.carts.Remove(cartId);

    public int GetStorageCapacity() => BuildingModel.storageCapacity + EffectsService.GetBuildingStorageCapacity(ModelName);

    /// <summary>
    /// Full, so it makes nothing more until it is emptied.
    /// </summary>
    public bool ShouldBeUnloaded() => ProductionStorage != null && ProductionStorage.Goods.CountAll() >= GetStorageCapacity();

    public bool CanBeUnloaded() => ProductionStorage != null && ProductionStorage.Goods.CountAll() > 0;

    /// <summary>
    /// What it keeps is a local storage for the workplaces around.
    /// </summary>
    protected override void OnFinished()
    {
      if (ProductionStorage != null)
        StorageService.Register(ProductionStorage);
    }

    /// <summary>
    /// Its villagers go back to the default profession.
    /// </summary>
    protected override void OnRemoved()
    {
      if (ProductionStorage != null)
        StorageService.Unregister(ProductionStorage);
      foreach (var worker in Workers.Where(w => w != 0).ToList())
        VillagersService.GetVillager(worker).ReactToRemovedWorkplace();
    }
  }
}
