/*
 * Recipe state of a blight post, made either empty or from one of its model recipes through the
 * base constructor.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
  [Serializable]
  public class BlightPostRecipeState : WorkshopRecipeState
  {
    public BlightPostRecipeState()
    {
    }

    public BlightPostRecipeState(BlightPostRecipeModel recipe) : base(recipe)
    {
    }
  }
}
