using System;
using System.Collections.Generic;
using System.Linq;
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

    // The races that have come to the settlement in this game
    public class RacesService : GameService, IRacesService
    {
        readonly Subject<RaceModel> onRaceRevealed = new Subject<RaceModel>();

        List<string> Revealed => StateService.Gameplay.revealedRaces;

        public IEnumerable<RaceModel> Races => Settings.Races;
        public IEnumerable<RaceModel> ReaveledRaces => Revealed.Select( Settings.GetRace );
        public IObservable<RaceModel> OnRaceRevealed => onRaceRevealed;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public IEnumerable<string> GetRevealedRaces() => Revealed;

        public bool IsRevealed( RaceModel race ) => Revealed.Contains( race.Name );

        public bool HasRace( RaceModel race ) => VillagersService.GetRaceAmount( race.Name ) > 0;
    }
}
