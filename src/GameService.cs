namespace Rendania
{
    public abstract class GameService : Service
    {
    }
}
