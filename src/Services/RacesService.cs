using Rendania.Model;

namespace Rendania.Services
{
    public interface IRacesService : IService
    {
        bool IsRevealed( RaceModel race );
    }
}
