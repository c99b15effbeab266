namespace Rendania.Services
{
    public interface IWorldStateService : IService
    {
    }

    public class WorldStateService : MetaService, IWorldStateService
    {
    }
}
