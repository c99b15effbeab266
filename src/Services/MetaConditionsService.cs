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
        int GetUnlockLevel( EffectModel effect );
        int GetUnlockLevel( RaceModel race );
        int GetUnlockLevel( BuildingModel building );
    }

    /// <summary>
    /// Content that a meta reward of the settings unlocks stays locked until the meta state holds it;
    /// the rest is open from the start.
    /// </summary>
    public class MetaConditionsService : MetaService, IMetaConditionsService
    {
        public bool IsUnlocked( EffectModel effect ) => IsUnlocked( effect.Name, MetaStateService.Content.effects, Unlocks( effect ) );

        public bool IsUnlocked( RaceModel race ) => IsUnlocked( race.Name, MetaStateService.Content.races, Unlocks( race ) );

        public bool IsUnlocked( BuildingModel building ) => IsUnlocked( building.Name, MetaStateService.Content.buildings, Unlocks( building ) );

        public int GetUnlockLevel( EffectModel effect ) => GetUnlockLevel( Unlocks( effect ) );

        public int GetUnlockLevel( RaceModel race ) => GetUnlockLevel( Unlocks( race ) );

        public int GetUnlockLevel( BuildingModel building ) => GetUnlockLevel( Unlocks( building ) );

        static Func<MetaRewardModel, bool> Unlocks( EffectModel effect ) => r => r is EffectMetaRewardModel m && m.effect == effect;

        static Func<MetaRewardModel, bool> Unlocks( RaceModel race ) => r => r is RaceMetaRewardModel m && m.race == race;

        static Func<MetaRewardModel, bool> Unlocks( BuildingModel building ) =>
            r => r is EssentialBuildingMetaRewardModel m && m.building == building && m.forceUnlock;

        /// <summary>
        /// The place in the meta progression (the settings' order, 1 for the first) of the reward that
        /// unlocks it; 0 when no reward does.
        /// </summary>
        int GetUnlockLevel( Func<MetaRewardModel, bool> unlocks ) => Settings.MetaRewards.ToList().FindIndex( r => unlocks( r ) ) + 1;

        bool IsUnlocked( string name, List<string> unlocked, Func<MetaRewardModel, bool> unlocks ) =>
            unlocked.Contains( name ) || !Settings.MetaRewards.Any( unlocks );
    }
}
