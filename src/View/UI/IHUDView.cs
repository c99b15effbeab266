namespace Rendania.View.UI
{
    /// <summary>
    /// A view that takes a part of the HUD; it is hidden when another view asks for that part
    /// </summary>
    public interface IHUDView
    {
        void Hide();
    }
}
