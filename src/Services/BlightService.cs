using System;
using System.Linq;
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface IBlightService : IService
    {
        IObservable<Season> OnCystsDeactivation { get; }

        bool AreCystsActive();
        bool IsActivationTransition();
        float GetTransitionTimeLeft();
        int CountGlobalFreeCysts();
    }

    // The blight cysts wake with the storm, after a transition, and sleep again when it ends
    public class BlightService : GameService, IBlightService
    {
        public IObservable<Season> OnCystsDeactivation => CalendarService.OnSeasonChanged.Where( s => s != Season.Storm );

        protected override IService[] GetDependencies() => new IService[] { CalendarService, BuildingsService };

        public bool AreCystsActive() => CalendarService.Season == Season.Storm;

        public bool IsActivationTransition() => AreCystsActive() && GetTransitionTimeLeft() > 0f;

        public float GetTransitionTimeLeft() => StateService.Calendar.seasonStartTime + Settings.blightConfig.transitionDuration - GameTime;

        public int CountGlobalFreeCysts() => BuildingsService.BuildingsBlights.Sum( b => b.GetFreeToBurnCysts() );
    }
}
