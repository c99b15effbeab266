namespace Rendania.View.UI
{
    // A view that takes a part of the HUD; it is hidden when another view asks for that part
    public interface IHUDView
    {
        void Hide();
    }
}
