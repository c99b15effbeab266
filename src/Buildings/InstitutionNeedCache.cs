using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// A good that an institution uses for the needs it serves
  /// </summary>
  public class InstitutionNeedCache
  {
    public bool isActive;
    public Good good;
  }
}
