using System.Collections.Generic;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface IResolveService : IService
    {
        void AddGlobalEffect( ResolveEffectModel effect );
        void RemoveGlobalEffect( ResolveEffectModel effect );
        void AddRaceEffect( string race, ResolveEffectModel effect );
        void RemoveRaceEffect( string race, ResolveEffectModel effect );
    }

    // The resolve of the races: the effects that raise or lower it, for every race or for one, each
    // counted as often as it was given
    public class ResolveService : GameService, IResolveService
    {
        EffectsState Effects => StateService.Effects;

        protected override IService[] GetDependencies() => new IService[] { StateService };

        public void AddGlobalEffect( ResolveEffectModel effect ) => Effects.globalResolveEffects.Change( effect.Name, 1 );

        public void RemoveGlobalEffect( ResolveEffectModel effect ) => Effects.globalResolveEffects.Change( effect.Name, -1 );

        public void AddRaceEffect( string race, ResolveEffectModel effect ) => GetRaceEffects( race ).Change( effect.Name, 1 );

        public void RemoveRaceEffect( string race, ResolveEffectModel effect ) => GetRaceEffects( race ).Change( effect.Name, -1 );

        Dictionary<string, int> GetRaceEffects( string race )
        {
            if ( !Effects.racesResolveEffects.ContainsKey( race ) )
                Effects.racesResolveEffects[race] = new Dictionary<string, int>();

            return Effects.racesResolveEffects[race];
        }
    }
}
