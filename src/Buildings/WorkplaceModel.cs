using System;

namespace Rendania.Buildings
{
  /// <summary>
  /// A place in a building for one villager to work at
  /// </summary>
  [Serializable]
  public class WorkplaceModel
  {
  }
}
