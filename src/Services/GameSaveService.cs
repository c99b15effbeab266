namespace Rendania.Services
{
    public interface IGameSaveService : IService
    {
    }

    public class GameSaveService : MetaService, IGameSaveService
    {
    }
}
