namespace Rendania.Buildings.UI
{
    /// <summary>
    /// The limit of a recipe of a blight post, as a workshop's
    /// </summary>
    public class BlightPostRecipeLimitPanel : WorkshopRecipeLimitPanel
    {
    }
}
