using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IBuildingsService : IService
    {
        bool HasAny( BuildingModel model );
    }
}
