using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// A place that keeps goods for a building
  /// </summary>
  public interface IStorage
  {
    Building Owner { get; }
    LockedGoodsCollection Goods { get; }

    int GetAmount(string goodName);
    void Store(Good good);
    void Lock(int lockOwnerId, Good good);
    void SafeRelease(int lockOwnerId);
    Good Take(int lockOwnerId);
  }
}
