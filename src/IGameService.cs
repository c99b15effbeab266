namespace Rendania
{
    // A service of the game scene
    public interface IGameService : IService
    {
    }
}
