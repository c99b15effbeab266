using System.Collections.Generic;
using Rendania.Buildings;

namespace Rendania.Services
{
    public interface IBuildingsService : IService
    {
        Dictionary<int, Relic> Relics { get; }
        Dictionary<int, Hearth> Hearths { get; }

        bool HasAny( BuildingModel model );
        int GetBuildingAmount( BuildingModel model, bool includeUnfinished );
    }
}
