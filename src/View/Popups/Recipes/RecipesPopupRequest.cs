using Rendania.Model;

namespace Rendania.View.Popups.Recipes
{
    // Asks for the recipes popup of a good
    public class RecipesPopupRequest
    {
        public readonly GoodModel good;
        public readonly bool showBackButton;

        public RecipesPopupRequest( GoodModel good, bool showBackButton )
        {
            this.good = good;
            this.showBackButton = showBackButton;
        }
    }
}
