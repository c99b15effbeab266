using System;
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// The ingredients a building keeps for its recipes, and what it asks the haulers to bring
  /// </summary>
  public class BuildingIngredientsStorage
  {
    public Building owner;
    readonly GoodsCollection goods;
    readonly Func<int, GoodRequest> getRequest;

    public BuildingIngredientsStorage(Building owner, GoodsCollection goods, Func<int, GoodRequest> getRequest)
    {
      this.owner = owner;
      this.goods = goods;
      this.getRequest = getRequest;
    }

    public GoodRequest GetCurrentRequest(int capacity) => getRequest(capacity);

    public void Add(Good good) => goods.Add(good);
  }
}
