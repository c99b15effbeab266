/*
 * Sets up an institution from its model and saved state, and answers whether it can take more of a
 * good. SetUp casts the model and state, takes the state's goods as its storage, and builds one
 * active cache entry for each distinct good that any recipe requires. It then hands on to the base
 * set-up. The store checks combine that cache with the model's per-good storage capacity.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Buildings
{
  /// <summary>
  /// A building where villagers satisfy their needs with the goods its clerks bring in
  /// </summary>
  public class Institution : ProductionBuilding
  {
    public InstitutionModel model;
    public InstitutionState state;
    public GoodsCollection storage;

    /// <summary>
    /// The goods its recipes use, by name.
    /// </summary>
    public Dictionary<string, InstitutionNeedCache> needsCache = new Dictionary<string, InstitutionNeedCache>();

    public override BuildingModel BuildingModel => model;
    public override BuildingState BuildingState => state;
    public override ProductionBuildingState ProductionState => state;

    public override void SetUp(BuildingModel model, BuildingState state)
    {
      this.model = (InstitutionModel)model;
      this.state = (InstitutionState)state;
      storage = this.state.storage;
      // A good named by several recipes gets one entry, holding the amount from its first
      // occurrence.
      needsCache = this.model.recipes.SelectMany(r => r.requiredGoods.goods)
        .GroupBy(g => g.Name)
        .ToDictionary(g => g.Key, g => new InstitutionNeedCache { isActive = true, good = g.First().ToGood() });
      // Runs last because the base set-up reads the workers through this state.
      base.SetUp(model, state);
    }

    /// <summary>
    /// This uses the model's capacity alone, with no effect bonuses, and counts per good. With
    /// capacity 10 and 4 held, 6 more fit; holding more than the capacity gives a negative result.
    /// </summary>
    public int GetMaxAmountToStore(string goodName) => BuildingModel.storageCapacity - storage.GetAmount(goodName);

    /// <summary>
    /// A good is accepted only if some recipe needs it and at least one more unit fits.
    /// </summary>
    public bool CanStoreIngredient(string goodName) => needsCache.ContainsKey(goodName) && GetMaxAmountToStore(goodName) > 0;

    public void Store(Good good) => storage.Add(good);
  }
}
