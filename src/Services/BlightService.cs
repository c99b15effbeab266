using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Rendania.Services
{
    public interface IBlightService : IService
    {
        IObservable<Unit> OnCystsDeactivation { get; }

        void AddCystsActivator( string owner );
        void RemoveCystsActivator( string owner );
        int GetGlobalActiveCysts();
        float GetGlobalCorruptionPerMin();
        float GetPredictedPercentageCorruption();
        bool AreCystsActive();
        bool IsActivationTransition();
        float GetTransitionTimeLeft();
        int CountGlobalFreeCysts();
    }

    // The blight of the settlement: what activates its cysts, how many stand and the corruption they bring.
    // Activated, the cysts wake over a transition; they sleep again once nothing activates them.
    public class BlightService : GameService, IBlightService
    {
        readonly Subject<Unit> onCystsDeactivation = new Subject<Unit>();

        List<string> Activators => StateService.Effects.cystsActivators;

        public IObservable<Unit> OnCystsDeactivation => onCystsDeactivation;

        protected override IService[] GetDependencies() => new IService[] { StateService, EffectsService };

        public void AddCystsActivator( string owner )
        {
            if ( Activators.Count == 0 )
                StateService.Effects.cystsActivationTime = GameTime;
            Activators.Add( owner );
        }

        public void RemoveCystsActivator( string owner )
        {
            Activators.Remove( owner );
            if ( Activators.Count == 0 )
                onCystsDeactivation.OnNext();
        }

        public int GetGlobalActiveCysts() => BuildingsService.BuildingsBlights.Sum( b => b.GetActiveCysts() );

        public float GetGlobalCorruptionPerMin() => GetGlobalActiveCysts() * EffectsService.GetCorruptionPerCyst() * 60f;

        /// <summary>
        /// The share of the hearth's health that the cysts standing now corrupt in a minute, in percent.
        /// </summary>
        public float GetPredictedPercentageCorruption() => GetGlobalCorruptionPerMin() / EffectsService.GetHearthMaxHP() * 100f;

        public bool AreCystsActive() => Activators.Count > 0;

        public bool IsActivationTransition() => AreCystsActive() && GetTransitionTimeLeft() > 0f;

        public float GetTransitionTimeLeft() => StateService.Effects.cystsActivationTime + Settings.blightConfig.transitionDuration - GameTime;

        public int CountGlobalFreeCysts() => BuildingsService.BuildingsBlights.Sum( b => b.GetFreeToBurnCysts() );
    }
}
