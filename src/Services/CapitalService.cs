using Rendania.WorldMap;

namespace Rendania.Services
{
    public interface ICapitalService : IService
    {
        int GetStructureLevel( CapitalStructureModel structure );
    }

    // The capital of the world map: how far each of its structures was built up
    public class CapitalService : Service, ICapitalService
    {
        public int GetStructureLevel( CapitalStructureModel structure ) =>
            MetaStateService.Content.capitalStructures.TryGetValue( structure.Name, out var level ) ? level : 0;
    }
}
