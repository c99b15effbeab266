using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Meta;

namespace Rendania.Services
{
    public interface IMetaConditionsService : IService
    {
        bool IsUnlocked( EffectModel effect );
        bool IsUnlocked( RaceModel race );
        bool IsUnlocked( BuildingModel building );
    }

    /// <summary>
    /// Content that a meta reward of the settings unlocks stays locked until the meta state holds it;
    /// the rest is open from the start.
    /// </summary>
    public class MetaConditionsService : MetaService, IMetaConditionsService
    {
        public bool IsUnlocked( EffectModel effect ) =>
            IsUnlocked( effect.Name, MetaStateService.Content.effects, r => r is EffectMetaRewardModel m && m.effect == effect );

        public bool IsUnlocked( RaceModel race ) =>
            IsUnlocked( race.Name, MetaStateService.Content.races, r => r is RaceMetaRewardModel m && m.race == race );

        public bool IsUnlocked( BuildingModel building ) =>
            IsUnlocked( building.Name, MetaStateService.Content.buildings, r => r is EssentialBuildingMetaRewardModel m && m.building == building && m.forceUnlock );

        bool IsUnlocked( string name, List<string> unlocked, Func<MetaRewardModel, bool> unlocks ) =>
            unlocked.Contains( name ) || !Settings.MetaRewards.Any( unlocks );
    }
}
