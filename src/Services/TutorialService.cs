/*
 * Tells whether a biome is a tutorial one and which, and whether the main tutorial is done, each
 * read from settings or saved meta state at the moment of the call. The first and second tutorial
 * checks compare the biome by reference against those set in the world config, while any tutorial
 * is known from the biome's own flag. IsActive also needs a game to be running.
 */
using System;
using Rendania.Tutorial.Model;
using Rendania.WorldMap;
using UniRx;

namespace Rendania.Services
{
    public interface ITutorialService : IService
    {
        bool IsAnyTutorial( BiomeModel biome );
        bool IsFirstTutorial( BiomeModel biome );
        bool IsSecondTutorial( BiomeModel biome );
        bool IsMainFinished();
        bool IsActive();
        IObservable<TutorialPhase> Phase { get; }
    }

    public class TutorialService : MetaService, ITutorialService
    {
        readonly Subject<TutorialPhase> phase = new Subject<TutorialPhase>();

        public IObservable<TutorialPhase> Phase => phase;

        /// <summary>
        /// Whether the game in progress is one of the tutorial's.
        /// </summary>
        public bool IsActive() => IsGameActive && IsAnyTutorial( Biome );

        public bool IsAnyTutorial( BiomeModel biome ) => biome.isTutorial;

        public bool IsFirstTutorial( BiomeModel biome ) => biome == Settings.worldConfig.firstTutorialBiome;

        public bool IsSecondTutorial( BiomeModel biome ) => biome == Settings.worldConfig.secondTutorialBiome;

        public bool IsMainFinished() => MetaStateService.Gameplay.mainTutorialFinished;
    }
}
