using System;
using Rendania.Model;
using Rendania.WorldMap;

namespace Rendania.Services
{
    public interface IBiomeService : IService
    {
        BiomeModel CurrentBiome { get; }
        DifficultyModel Difficulty { get; }
        BiomeReputationConfig Reputation { get; }
        BiomeBlueprintsConfig Blueprints { get; }
        BiomeGraphicsConfig Graphics { get; }

        void AddLoadingCallback( Action callback );
    }

    // The biome and difficulty that the game in progress was started with
    public class BiomeService : GameService, IBiomeService
    {
        public BiomeModel CurrentBiome => Settings.GetBiome( StateService.Conditions.biome );
        public DifficultyModel Difficulty => Settings.GetDifficulty( StateService.Conditions.difficulty );
        public BiomeReputationConfig Reputation => CurrentBiome.reputation;
        public BiomeBlueprintsConfig Blueprints => CurrentBiome.blueprints;
        public BiomeGraphicsConfig Graphics => CurrentBiome.graphics;

        /// <summary>
        /// The biome is there once the game's services have loaded.
        /// </summary>
        public void AddLoadingCallback( Action callback ) => GameServices.AddLoadingCallback( callback );

        protected override IService[] GetDependencies() => new IService[] { StateService };
    }
}
