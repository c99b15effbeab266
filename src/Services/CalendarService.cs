/*
 * Checks every frame whether the current season has run its length. When it has, and effects do
 * not block the change, it moves to the next season, adds a year on each return to drizzle and
 * publishes the new season. The season, the year and the season's start time are read from and
 * written to the shared state.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    public interface ICalendarService : IService
    {
        int Year { get; }
        Season Season { get; }
        GameDate GameDate { get; }
        IObservable<Season> OnSeasonChanged { get; }

        float GetTimeTillNextSeasonChange();
    }

    // Seasons and years over game time. Each season lasts its length from the seasons config, as the
    // effects change it; a year is the drizzle, the clearance and the storm.
    public class CalendarService : GameService, ICalendarService
    {
        readonly Subject<Season> onSeasonChanged = new Subject<Season>();

        CalendarState State => StateService.Calendar;
        SeasonsConfig Config => Settings.seasonsConfig;

        public int Year => State.year;
        public Season Season => State.season;
        public GameDate GameDate => new GameDate( Year, Season, GetQuarter() );
        public IObservable<Season> OnSeasonChanged => onSeasonChanged;

        protected override IService[] GetDependencies() => new IService[] { StateService, GameTimeService, EffectsService };

        protected override UniTask OnLoading()
        {
            RXService.EveryUpdate().Subscribe( CheckSeasonChange ).AddTo( destroyDisposables );
            return base.OnLoading();
        }

        void CheckSeasonChange()
        {
            // A blocked change is tried again each frame. Once the block lifts it happens at once.
            if ( GetTimeTillNextSeasonChange() > 0f || EffectsService.IsSeasonChangeBlocked() )
                return;

            // The new season is timed from now, not from the old season's end, so any time spent
            // blocked is not carried over.
            State.seasonStartTime = GameTime;
            State.season = Season.GetNext();
            if ( Season == Season.Drizzle )
                State.year++;

            Log.Info( $"[Calendar] {Season} of year {Year}" );
            onSeasonChanged.OnNext( Season );
        }

        public float GetTimeTillNextSeasonChange() => State.seasonStartTime + GetSeasonLength() - GameTime;

        /// <summary>
        /// Any season other than drizzle and clearance takes the storm time.
        /// </summary>
        float GetSeasonLength() => EffectsService.GetSeasonLenght( Season, Season switch
        {
            Season.Drizzle => Config.DrizzleTime,
            Season.Clearance => Config.ClearanceTime,
            _ => Config.StormTime
        } );

        /// <summary>
        /// Elapsed share times four, cut to 0..3. Example: 70 s into a 120 s season gives 2.33, so
        /// quarter 2. A blocked season running past its end stays at 3.
        /// </summary>
        SeasonQuarter GetQuarter() => (SeasonQuarter)Mathf.Clamp( (int)( ( GameTime - State.seasonStartTime ) / GetSeasonLength() * 4 ), 0, 3 );
    }
}
