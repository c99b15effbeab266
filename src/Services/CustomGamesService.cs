namespace Rendania.Services
{
    public interface ICustomGamesService : IService
    {
    }

    public class CustomGamesService : MetaService, ICustomGamesService
    {
    }
}
