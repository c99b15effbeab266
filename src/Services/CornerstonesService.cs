using System;
using System.Collections.Generic;
using System.Linq;
using Rendania.Model.State;
using Rendania.Model;
using UniRx;

namespace Rendania.Services
{
    public interface ICornerstonesService : IService
    {
        IObservable<EffectModel> OnRewardsPicked { get; }
        IObservable<Unit> OnPicksChanged { get; }

        RewardPickState GetCurrentPick();
        void GrantExtraPick( int year, string viewConfiguration );
    }

    // The cornerstones offered each season, and the ones picked
    public class CornerstonesService : GameService, ICornerstonesService
    {
        readonly Subject<EffectModel> onRewardsPicked = new Subject<EffectModel>();

        readonly Subject<Unit> onPicksChanged = new Subject<Unit>();

        public IObservable<EffectModel> OnRewardsPicked => onRewardsPicked;
        public IObservable<Unit> OnPicksChanged => onPicksChanged;

        List<RewardPickState> Picks => StateService.Gameplay.cornerstonesPicks;

        /// <summary>
        /// The pick waiting first; none when every pick was made.
        /// </summary>
        public RewardPickState GetCurrentPick() => Picks.FirstOrDefault();

        public void GrantExtraPick( int year, string viewConfiguration )
        {
            Picks.Add( new RewardPickState
            {
                date = new GameDate( year, CalendarService.Season ),
                isExtra = true,
                id = StateService.GetUniqueId(),
                viewConfiguration = viewConfiguration,
                options = new List<string>()
            } );
            onPicksChanged.OnNext( Unit.Default );
        }
    }
}
