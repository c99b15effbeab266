using Rendania.WorldMap;

namespace Rendania.Services
{
    public interface ITutorialService : IService
    {
        bool IsAnyTutorial( BiomeModel biome );
        bool IsFirstTutorial( BiomeModel biome );
        bool IsSecondTutorial( BiomeModel biome );
        bool IsMainFinished();
    }

    public class TutorialService : MetaService, ITutorialService
    {
        public bool IsAnyTutorial( BiomeModel biome ) => biome.isTutorial;

        public bool IsFirstTutorial( BiomeModel biome ) => biome == Settings.worldConfig.firstTutorialBiome;

        public bool IsSecondTutorial( BiomeModel biome ) => biome == Settings.worldConfig.secondTutorialBiome;

        public bool IsMainFinished() => MetaStateService.Gameplay.mainTutorialFinished;
    }
}
