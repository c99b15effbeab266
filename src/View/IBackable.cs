namespace Rendania.View
{
    // A view that closes on the player's back (cancel) input, registered in BackableService while open
    public interface IBackable
    {
        void Back();
    }
}
