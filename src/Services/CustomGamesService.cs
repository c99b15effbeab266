// Plain stand-in for the custom games server; no server is part of this program
namespace Rendania.Services
{
    public interface ICustomGamesService : IService
    {
    }

    public class CustomGamesService : MetaService, ICustomGamesService
    {
    }
}
