using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface IResolveService : IService
    {
        Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects { get; }

        void AddGlobalEffect( ResolveEffectModel effect );
        void RemoveGlobalEffect( ResolveEffectModel effect );
        void AddRaceEffect( string race, ResolveEffectModel effect );
        void RemoveRaceEffect( string race, ResolveEffectModel effect );
        int GetRoundedResolveFor( string race );
        float GetMinResolveForReputation( string race );
        bool IsRaceLeaving( string race );
        bool IsFavored( string race );
        bool IsAnyFavored();
        int GetOthersImpact( string race, bool positive );
        float GetAverageResolveImpact( string race, ResolveEffectModel effect );
        int GetAmountOfImpacted( string race, ResolveEffectModel effect );
        bool ShouldDisplayAsOther( ResolveEffectModel effect, int stacks, bool positive );
        IObservable<string> OnRaceFavored { get; }
        void FavorRace( string race );
        void StopFavoringRace();
        bool IsFavoringOnCooldown();
        float GetFavorCooldownLeft();
        void ChangeRaceEffectPreview( string race, int resolve );
        int GetResolvePreview( string race );
    }

    // The resolve of the races: the effects that raise or lower it, for every race or for one, each
    // counted as often as it was given, and what the villagers of each race feel on average. Each race's
    // resolve moves toward that over game time; above its threshold it gives reputation, and below the
    // config's minimum its villagers leave one after another.
    public class ResolveService : GameService, IResolveService
    {
        const string LeavingReason = "Villagers_Loss_LowResolve";

        readonly Subject<string> onRaceFavored = new Subject<string>();
        readonly Dictionary<string, int> previews = new Dictionary<string, int>();

        EffectsState EffectsState => StateService.Effects;
        GameplayState Gameplay => StateService.Gameplay;
        ResolveConfig Config => Settings.resolveConfig;

        public IObservable<string> OnRaceFavored => onRaceFavored;

        /// <summary>
        /// The stacks of each effect on the whole race, by race.
        /// </summary>
        public Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects =>
            Settings.Races.ToDictionary( r => r.Name, r => EffectsState.globalResolveEffects
                .Concat( GetRaceEffects( r.Name ) )
                .Where( e => e.Value > 0 )
                .GroupBy( e => e.Key )
                .ToDictionary( g => Settings.GetResolveEffect( g.Key ), g => g.Sum( e => e.Value ) ) );

        protected override IService[] GetDependencies() => new IService[] { StateService };

        protected override UniTask OnLoading()
        {
            AddServicesLoadingCallback( () => RXService.EveryUpdate().Subscribe( Update ).AddTo( destroyDisposables ) );
            return base.OnLoading();
        }

        void Update()
        {
            var delta = Time.deltaTime;
            if ( delta <= 0f )
                return;

            UpdateFire();
            foreach ( var race in Settings.Races )
            {
                var state = GetState( race.Name );
                MoveResolve( race, state, delta );
                GainReputation( race, state, delta );
                UpdateLeaving( race, state, delta );
            }
        }

        RaceResolveState GetState( string race )
        {
            if ( !Gameplay.racesResolve.TryGetValue( race, out var state ) )
                Gameplay.racesResolve[race] = state = new RaceResolveState { resolve = GetTargetResolve( race ) };

            return state;
        }

        /// <summary>
        /// Every race feels the fire of the hearths: the burning effect while any burns, the penalty once all are out.
        /// </summary>
        void UpdateFire()
        {
            var effect = BuildingsService.Hearths.Values.Any( h => h.state.isUsingFire ) ? Config.burningFireEffect : Config.noFirePenalty;
            if ( effect?.Name == Gameplay.fireEffect )
                return;

            if ( Gameplay.fireEffect != null )
                RemoveGlobalEffect( Settings.GetResolveEffect( Gameplay.fireEffect ) );
            if ( effect != null )
                AddGlobalEffect( effect );
            Gameplay.fireEffect = effect?.Name;
        }

        /// <summary>
        /// Rises at the race's positive change per second, falls at its negative one as the effects scale it.
        /// </summary>
        void MoveResolve( RaceModel race, RaceResolveState state, float delta )
        {
            var rise = race.resolvePositveChangePerSec * delta;
            var fall = EffectsService.GetResolveNegativeChangePerSec( race.resolveNegativeChangePerSec ) * delta;
            state.resolve = Mathf.Clamp( GetTargetResolve( race.Name ), state.resolve - fall, state.resolve + rise );
        }

        void GainReputation( RaceModel race, RaceResolveState state, float delta )
        {
            var amount = GetReputationPerSec( race, state ) * delta;
            if ( amount <= 0f )
                return;

            state.reputation += amount;
            ReputationService.AddReputation( ReputationChangeSource.Resolve, amount );
        }

        /// <summary>
        /// None while blocked, below the threshold or with too few villagers. The race's fields combine as their
        /// plainest product: reputationPerSec for each point of resolve from the threshold up, times
        /// resolveToReputationRatio, for each villager times populationToReputationRatio; capped, then scaled by
        /// the effects.
        /// </summary>
        float GetReputationPerSec( RaceModel race, RaceResolveState state )
        {
            var resolve = state.resolve.RoundToIntMath();
            var threshold = GetMinResolveForReputation( race.Name );
            var population = VillagersService.Races[race.Name].Count;
            if ( EffectsService.IsReputationFromResolveBlocked() || resolve < threshold || population < race.minPopulationToGainReputation )
                return 0f;

            var perSec = race.reputationPerSec * ( resolve - threshold + 1f ) * race.resolveToReputationRatio
                         * population * race.populationToReputationRatio;
            return EffectsService.GetResolveToReputationRatio( Mathf.Min( perSec, race.maxReputationFromResolvePerSec ) );
        }

        /// <summary>
        /// While the race is leaving, the progress grows at the effects' leaving rate; once it reaches the base
        /// leaving time scaled by the tier of the resolve, the villager who feels worst leaves, and the progress
        /// rests for the cooldown.
        /// </summary>
        void UpdateLeaving( RaceModel race, RaceResolveState state, float delta )
        {
            var villagers = VillagersService.Races[race.Name];
            if ( villagers.Count == 0 || !IsRaceLeaving( race.Name ) || EffectsService.IsLeavingBlocked() )
            {
                state.leavingProgress = 0f;
                return;
            }
            if ( GameTime < state.leavingCooldownEnd )
                return;

            state.leavingProgress += delta * EffectsService.GetLeavingRate();
            if ( state.leavingProgress < Config.baseLeavingTime * Config.GetLeavingRatio( state.resolve ) )
                return;

            state.leavingProgress = 0f;
            state.leavingCooldownEnd = GameTime + Config.leavingProgressCooldown;
            villagers.OrderBy( v => v.GetResolveImpact() ).First().Leave( LeavingReason );
        }

        public void AddGlobalEffect( ResolveEffectModel effect ) => EffectsState.globalResolveEffects.Change( effect.Name, 1 );

        public void RemoveGlobalEffect( ResolveEffectModel effect ) => EffectsState.globalResolveEffects.Change( effect.Name, -1 );

        public void AddRaceEffect( string race, ResolveEffectModel effect ) => GetRaceEffects( race ).Change( effect.Name, 1 );

        public void RemoveRaceEffect( string race, ResolveEffectModel effect ) => GetRaceEffects( race ).Change( effect.Name, -1 );

        Dictionary<string, int> GetRaceEffects( string race )
        {
            if ( !EffectsState.racesResolveEffects.ContainsKey( race ) )
                EffectsState.racesResolveEffects[race] = new Dictionary<string, int>();

            return EffectsState.racesResolveEffects[race];
        }

        /// <summary>
        /// Where the race's resolve heads: its start resolve, with the effects on its villagers on average and
        /// those on the whole race, between 0 and the race's highest.
        /// </summary>
        float GetTargetResolve( string race )
        {
            var model = Settings.GetRace( race );
            var villagers = VillagersService.Races[race];
            var villagersImpact = villagers.Count == 0 ? 0f : (float)villagers.Average( v => v.GetResolveImpact() );
            var raceImpact = Effects[race].Sum( e => EffectsService.GetResolveFor( e.Key ) * e.Value );
            return Mathf.Clamp( model.initialResolve + villagersImpact + raceImpact, 0f, model.maxResolve );
        }

        public int GetRoundedResolveFor( string race ) => GetState( race ).resolve.RoundToIntMath();

        /// <summary>
        /// The race's threshold, raised for each whole point of reputation that its resolve has given.
        /// </summary>
        public float GetMinResolveForReputation( string race ) =>
            EffectsService.GetReputationTreshold( Settings.GetRace( race ) )
            + EffectsService.GetReputationTresholdIncreasePerReputation( Settings.GetRace( race ) ) * Mathf.FloorToInt( GetState( race ).reputation );

        public bool IsRaceLeaving( string race ) => GetRoundedResolveFor( race ) < Config.minResolveToLeave;

        public bool IsFavored( string race ) => StateService.Gameplay.favoredRace == race;

        public bool IsAnyFavored() => !StateService.Gameplay.favoredRace.IsNone();

        public int GetOthersImpact( string race, bool positive ) =>
            Effects[race].Where( e => ShouldDisplayAsOther( e.Key, e.Value, positive ) ).Sum( e => EffectsService.GetResolveFor( e.Key ) * e.Value );

        /// <summary>
        /// What the effect gives the race's villagers, on average over all of them.
        /// </summary>
        public float GetAverageResolveImpact( string race, ResolveEffectModel effect )
        {
            var villagers = VillagersService.Races[race];
            return villagers.Count == 0 ? 0f : (float)villagers.Average( v => v.GetResolveImpact( effect ) );
        }

        public int GetAmountOfImpacted( string race, ResolveEffectModel effect ) => VillagersService.Races[race].Count( v => v.IsImpactedBy( effect ) );

        /// <summary>
        /// The favored race gets the favoring effect and every other revealed race the penalty, until the favor
        /// stops; a new favor can start only once the cooldown has passed.
        /// </summary>
        public void FavorRace( string race )
        {
            StopFavoringRace();
            Gameplay.favoredRace = race;
            Gameplay.favoringCooldownEnd = GameTime + Config.favoringCooldown;
            foreach ( var revealed in RacesService.GetRevealedRaces() )
                AddRaceEffect( revealed, revealed == race ? Config.favoringEffect : Config.favoringPenalty );
            onRaceFavored.OnNext( race );
        }

        public void StopFavoringRace()
        {
            if ( !IsAnyFavored() )
                return;

            foreach ( var pair in EffectsState.racesResolveEffects )
            {
                var effect = pair.Key == Gameplay.favoredRace ? Config.favoringEffect : Config.favoringPenalty;
                if ( pair.Value.TryGetValue( effect.Name, out var stacks ) && stacks > 0 )
                    RemoveRaceEffect( pair.Key, effect );
            }
            Gameplay.favoredRace = null;
            onRaceFavored.OnNext( null );
        }

        public bool IsFavoringOnCooldown() => GameTime < Gameplay.favoringCooldownEnd;

        public float GetFavorCooldownLeft() => Mathf.Max( 0f, Gameplay.favoringCooldownEnd - GameTime );

        /// <summary>
        /// What a player's act would change in a race's resolve, shown until the same change is taken back.
        /// </summary>
        public void ChangeRaceEffectPreview( string race, int resolve ) => previews[race] = GetResolvePreview( race ) + resolve;

        public int GetResolvePreview( string race ) => previews.TryGetValue( race, out var resolve ) ? resolve : 0;

        /// <summary>
        /// An effect on the whole race, among the positive or the negative ones.
        /// </summary>
        public bool ShouldDisplayAsOther( ResolveEffectModel effect, int stacks, bool positive ) =>
            effect.type != ResolveEffectType.Local && stacks > 0 && EffectsService.GetResolveFor( effect ) > 0 == positive;
    }
}
