using UnityEngine;

namespace Rendania.Buildings
{
  /// <summary>
  /// A kind of rain engines that a workshop can have
  /// </summary>
  [CreateAssetMenu(menuName = "Rendania/Buildings/Rainpunk")]
  public class RainpunkModel : SO
  {
  }
}
