using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// Goods to carry from the storage of one building to another; the default is none
  /// </summary>
  public struct GoodRequest
  {
    public Good good;
    public int fromId;
    public int toId;

    public GoodRequest(Good good, int fromId, int toId)
    {
      this.good = good;
      this.fromId = fromId;
      this.toId = toId;
    }

    public GoodRequest(string name, int amount, int fromId, int toId) : this(new Good(name, amount), fromId, toId)
    {
    }

    public bool IsNone() => good.IsNone();
  }
}
