using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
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
        void Pick( EffectModel effect );
        void Reroll();
    }

    // The cornerstones offered each season, and the ones picked
    public class CornerstonesService : GameService, ICornerstonesService
    {
        /// <summary>
        /// Options of a pick before the meta perks add theirs.
        /// </summary>
        const int BaseOptions = 3;

        readonly Subject<EffectModel> onRewardsPicked = new Subject<EffectModel>();

        readonly Subject<Unit> onPicksChanged = new Subject<Unit>();

        public IObservable<EffectModel> OnRewardsPicked => onRewardsPicked;
        public IObservable<Unit> OnPicksChanged => onPicksChanged;

        List<RewardPickState> Picks => StateService.Gameplay.cornerstonesPicks;
        List<SeasonRewardModel> Rewards => Biome.seasons.SeasonRewards;

        protected override IService[] GetDependencies() => new IService[] { StateService, CalendarService };

        protected override UniTask OnLoading()
        {
            AddServicesLoadingCallback( () => RXService.EveryUpdate().Subscribe( DrawSeasonRewards ).AddTo( destroyDisposables ) );
            return base.OnLoading();
        }

        /// <summary>
        /// The pick waiting first; none when every pick was made.
        /// </summary>
        public RewardPickState GetCurrentPick() => Picks.FirstOrDefault();

        /// <summary>
        /// Each season reward of the biome becomes a pick once, when the calendar reaches its date.
        /// </summary>
        void DrawSeasonRewards()
        {
            while ( StateService.Gameplay.seasonRewardsDrawn < Rewards.Count && CalendarService.GameDate >= Rewards[StateService.Gameplay.seasonRewardsDrawn].Date )
                AddPick( Rewards[StateService.Gameplay.seasonRewardsDrawn++].Date, false, null );
        }

        public void GrantExtraPick( int year, string viewConfiguration ) => AddPick( new GameDate( year, CalendarService.Season ), true, viewConfiguration );

        void AddPick( GameDate date, bool isExtra, string viewConfiguration )
        {
            Picks.Add( new RewardPickState
            {
                date = date,
                isExtra = isExtra,
                id = StateService.GetUniqueId(),
                viewConfiguration = viewConfiguration,
                options = DrawOptions( date )
            } );
            onPicksChanged.OnNext( Unit.Default );
        }

        /// <summary>
        /// Drawn from the table of the last season reward due by the date (the first reward's before any is).
        /// </summary>
        List<string> DrawOptions( GameDate date )
        {
            var reward = Rewards.LastOrDefault( r => r.Date <= date ) ?? Rewards.FirstOrDefault();
            if ( reward == null )
                return new List<string>();

            return reward.effectsTable.GetAllEffects()
                .Where( e => e.CanBeDrawn() )
                .ShuffleToNew()
                .Take( BaseOptions + MetaStateService.Perks.bonusSeasonRewardsAmount )
                .ToNamesList();
        }

        /// <summary>
        /// The current pick is made: the effect applies and the pick is gone.
        /// </summary>
        public void Pick( EffectModel effect )
        {
            Picks.Remove( GetCurrentPick() );
            effect.Apply();
            onRewardsPicked.OnNext( effect );
        }

        /// <summary>
        /// The current pick's options are drawn anew, for one of the rerolls left.
        /// </summary>
        public void Reroll()
        {
            if ( StateService.Gameplay.cornerstonesRerollsLeft <= 0 )
                return;

            StateService.Gameplay.cornerstonesRerollsLeft--;
            GetCurrentPick().options = DrawOptions( GetCurrentPick().date );
            onPicksChanged.OnNext( Unit.Default );
        }
    }
}
