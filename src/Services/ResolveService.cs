using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.Model.State;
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
        bool ShouldDisplayAsOther( ResolveEffectModel effect, int stacks, bool positive );
    }

    // The resolve of the races: the effects that raise or lower it, for every race or for one, each
    // counted as often as it was given, and what the villagers of each race feel on average
    public class ResolveService : GameService, IResolveService
    {
        EffectsState EffectsState => StateService.Effects;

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
        /// The race's start resolve, with the effects on its villagers on average and those on the whole
        /// race, between 0 and the race's highest.
        /// </summary>
        public int GetRoundedResolveFor( string race )
        {
            var model = Settings.GetRace( race );
            var villagers = VillagersService.Races[race];
            var villagersImpact = villagers.Count == 0 ? 0f : (float)villagers.Average( v => v.GetResolveImpact() );
            var raceImpact = Effects[race].Sum( e => EffectsService.GetResolveFor( e.Key ) * e.Value );
            return Mathf.Clamp( model.initialResolve + villagersImpact + raceImpact, 0f, model.maxResolve ).RoundToIntMath();
        }

        public float GetMinResolveForReputation( string race ) => EffectsService.GetReputationTreshold( Settings.GetRace( race ) ) * Settings.GetRace( race ).maxResolve;

        public bool IsRaceLeaving( string race ) => GetRoundedResolveFor( race ) < Settings.GetRace( race ).minResolve;

        public bool IsFavored( string race ) => StateService.Gameplay.favoredRace == race;

        public bool IsAnyFavored() => !StateService.Gameplay.favoredRace.IsNone();

        public int GetOthersImpact( string race, bool positive ) =>
            Effects[race].Where( e => ShouldDisplayAsOther( e.Key, e.Value, positive ) ).Sum( e => EffectsService.GetResolveFor( e.Key ) * e.Value );

        /// <summary>
        /// An effect on the whole race, among the positive or the negative ones.
        /// </summary>
        public bool ShouldDisplayAsOther( ResolveEffectModel effect, int stacks, bool positive ) =>
            effect.type != ResolveEffectType.Local && stacks > 0 && EffectsService.GetResolveFor( effect ) > 0 == positive;
    }
}
