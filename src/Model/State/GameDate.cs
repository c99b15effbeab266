/*
 * A comparable in-game date made of year, season and quarter, used as the due date of a payment.
 */
using System;
using Newtonsoft.Json;

namespace Rendania.Model.State
{
    [Serializable]
    public class GameDate
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;

        public GameDate( int year, Season season ) : this( year, season, SeasonQuarter.First )
        {
        }

        /// <summary>
        /// Marks this constructor for Newtonsoft, which passes saved fields to it by matching
        /// parameter names.
        /// </summary>
        [JsonConstructor]
        public GameDate( int year, Season season, SeasonQuarter quarter )
        {
            this.year = year;
            this.season = season;
            this.quarter = quarter;
        }

        /// <summary>
        /// A new year starts with the drizzle.
        /// </summary>
        public void AddSeason()
        {
            season = season.GetNext();
            if ( season == Season.Drizzle )
                year++;
        }

        /// <summary>
        /// Compares as a tuple: year first, then season, then quarter, each by enum order. So year
        /// 2 Drizzle sorts after year 1 in any season.
        /// </summary>
        int CompareTo( GameDate other ) => ( year, (int)season, (int)quarter ).CompareTo( ( other.year, (int)other.season, (int)other.quarter ) );

        public static bool operator >=( GameDate a, GameDate b ) => a.CompareTo( b ) >= 0;

        public static bool operator <=( GameDate a, GameDate b ) => a.CompareTo( b ) <= 0;

        public override string ToString() => $"{season} {quarter} of year {year}";
    }
}
