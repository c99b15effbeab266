namespace Rendania.Buildings.UI
{
    // The limit of a recipe of a blight post, as a workshop's
    public class BlightPostRecipeLimitPanel : WorkshopRecipeLimitPanel
    {
    }
}
