using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Characters.Villagers;
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface IRacesService : IService
    {
        IEnumerable<RaceModel> Races { get; }
        IEnumerable<RaceModel> ReaveledRaces { get; }

        IEnumerable<string> GetRevealedRaces();
        IObservable<RaceModel> OnRaceRevealed { get; }

        bool IsRevealed( RaceModel race );
        bool HasRace( RaceModel race );
    }

    // The races that have come to the settlement in this game, each revealed when its first villager arrives
    public class RacesService : GameService, IRacesService
    {
        readonly Subject<RaceModel> onRaceRevealed = new Subject<RaceModel>();

        List<string> Revealed => StateService.Gameplay.revealedRaces;

        public IEnumerable<RaceModel> Races => Settings.Races;
        public IEnumerable<RaceModel> ReaveledRaces => Revealed.Select( Settings.GetRace );
        public IObservable<RaceModel> OnRaceRevealed => onRaceRevealed;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        protected override UniTask OnLoading()
        {
            VillagersService.OnNewVillager.Subscribe( OnNewVillager ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        /// <summary>
        /// A villager of a race not yet revealed reveals it; the race's reveal effect applies when the meta
        /// progression has unlocked it.
        /// </summary>
        void OnNewVillager( Villager villager )
        {
            if ( IsRevealed( villager.raceModel ) )
                return;

            Revealed.Add( villager.Race );
            if ( MetaPerksService.IsRevealEffectUnlocked( villager.Race ) )
                villager.raceModel.revealEffect.Apply();
            onRaceRevealed.OnNext( villager.raceModel );
        }

        public IEnumerable<string> GetRevealedRaces() => Revealed;

        public bool IsRevealed( RaceModel race ) => Revealed.Contains( race.Name );

        public bool HasRace( RaceModel race ) => VillagersService.GetRaceAmount( race.Name ) > 0;
    }
}
