using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using UnityEngine;

namespace Rendania.Services
{
    public interface IResolveService : IService
    {
        Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects { get; }

        void AddRaceEffect( string race, ResolveEffectModel effect );
        void RemoveRaceEffect( string race, ResolveEffectModel effect );
        void AddGlobalEffect( ResolveEffectModel effect );
        void RemoveGlobalEffect( ResolveEffectModel effect );
        int GetRoundedResolveFor( string race );
        float GetMinResolveForReputation( string race );
        bool IsRaceLeaving( string race );
        bool IsFavored( string race );
        bool IsAnyFavored();
        int GetOthersImpact( string race, bool positive );
        bool ShouldDisplayAsOther( ResolveEffectModel effect, int stacks, bool positive );
    }

    // The resolve of each race: what its villagers feel on average, with the effects on the whole race
    public class ResolveService : GameService, IResolveService
    {
        /// <summary>
        /// The stacks of each effect on the whole race, by race.
        /// </summary>
        public Dictionary<string, Dictionary<ResolveEffectModel, int>> Effects { get; } = new Dictionary<string, Dictionary<ResolveEffectModel, int>>();

        protected override IService[] GetDependencies() => new IService[] { StateService, VillagersService, EffectsService };

        protected override Cysharp.Threading.Tasks.UniTask OnLoading()
        {
            foreach ( var race in Settings.Races )
                Effects[race.Name] = new Dictionary<ResolveEffectModel, int>();
            return base.OnLoading();
        }

        public void AddRaceEffect( string race, ResolveEffectModel effect ) => Effects[race].Change( effect, 1 );

        public void RemoveRaceEffect( string race, ResolveEffectModel effect )
        {
            Effects[race].Change( effect, -1 );
            if ( Effects[race][effect] <= 0 )
                Effects[race].Remove( effect );
        }

        public void AddGlobalEffect( ResolveEffectModel effect )
        {
            foreach ( var race in Effects.Keys )
                AddRaceEffect( race, effect );
        }

        public void RemoveGlobalEffect( ResolveEffectModel effect )
        {
            foreach ( var race in Effects.Keys )
                RemoveRaceEffect( race, effect );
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
