using Rendania.WorldMap;

namespace Rendania.Services
{
    public interface ITutorialService : IService
    {
        bool IsAnyTutorial( BiomeModel biome );
    }

    public class TutorialService : MetaService, ITutorialService
    {
        public bool IsAnyTutorial( BiomeModel biome ) => biome.isTutorial;
    }
}
