/*
 * Puts a building and its locked goods collection behind IStorage, passing each call straight to
 * the collection. Take, Release and SafeRelease name only a lock owner's id, so they act on the
 * goods that Lock set aside under that same id.
 */
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// The goods kept inside a building, for that building
  /// </summary>
  public class BuildingStorage : IStorage
  {
    public Building Owner { get; }
    public LockedGoodsCollection Goods { get; }

    public BuildingStorage(Building owner, LockedGoodsCollection goods)
    {
      Owner = owner;
      Goods = goods;
    }

    public int GetAmount(string goodName) => Goods.GetAmount(goodName);

    public Good GetFirstStoredGood(int maxAmount) => Goods.PeekFirst(maxAmount);

    public void Store(Good good) => Goods.Add(good);

    public void Lock(int lockOwnerId, Good good) => Goods.Lock(lockOwnerId, good);

    public void Release(int lockOwnerId) => Goods.Release(lockOwnerId);

    public void SafeRelease(int lockOwnerId) => Goods.SafeRelease(lockOwnerId);

    public Good Take(int lockOwnerId) => Goods.Take(lockOwnerId);
  }
}
