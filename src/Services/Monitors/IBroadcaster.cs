namespace Rendania.Services.Monitors
{
    // The source of a news, shown when the player clicks it
    public interface IBroadcaster
    {
        void Broadcast();
    }
}
