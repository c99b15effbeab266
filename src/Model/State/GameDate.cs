using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class GameDate
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;

        public GameDate( int year, Season season, SeasonQuarter quarter )
        {
            this.year = year;
            this.season = season;
            this.quarter = quarter;
        }
    }
}
