using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IBlightService : IService
    {
        void AddCystsActivator( string owner );
        void RemoveCystsActivator( string owner );
        int GetGlobalActiveCysts();
        float GetGlobalCorruptionPerMin();
    }

    // The blight of the settlement: what activates its cysts, how many stand and the corruption they bring
    public class BlightService : GameService, IBlightService
    {
        List<string> Activators => StateService.Effects.cystsActivators;

        protected override IService[] GetDependencies() => new IService[] { StateService, EffectsService };

        public void AddCystsActivator( string owner ) => Activators.Add( owner );

        public void RemoveCystsActivator( string owner ) => Activators.Remove( owner );

        /// <summary>
        /// Every cyst that goes, burned or not, counts as removed.
        /// </summary>
        public int GetGlobalActiveCysts() => StateService.Stats.cystsSpawned - StateService.Stats.cystsRemoved;

        public float GetGlobalCorruptionPerMin() => GetGlobalActiveCysts() * EffectsService.GetCorruptionPerCyst() * 60f;
    }
}
