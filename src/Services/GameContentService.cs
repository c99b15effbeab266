using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IGameContentService : IService
    {
        bool IsUnlocked( BuildingModel building );
    }
}
