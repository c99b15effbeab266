using System;
using Rendania.Model;

namespace Rendania.Buildings
{
    // A good that may go into a recipe, unless the player has disallowed it
    [Serializable]
    public class IngredientState
    {
        public Good good;
        public bool allowed = true;
    }
}
