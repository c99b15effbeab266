using System;
using Rendania.Model;

namespace Rendania.Buildings
{
  /// <summary>
  /// A good that may go into a recipe, unless the player has disallowed it
  /// </summary>
  [Serializable]
  public class IngredientState
  {
    public Good good;
    public bool allowed = true;
  }
}
