/*
 * Saved calendar: the year, counted from 1, the season, and when it began.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class CalendarState
    {
        public int year = 1;
        public Season season;
        public float seasonStartTime;
    }
}
