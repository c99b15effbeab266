// Plain stand-in for the custom games server
namespace Rendania.Services
{
    public interface ICustomGamesService : IService
    {
    }

    public class CustomGamesService : MetaService, ICustomGamesService
    {
    }
}
