/*
 * Serializable entry tying an effects table to a calendar point; Date builds a new GameDate from
 * year, season and quarter on each access.
 */
using System;
using Rendania.Model.State;

namespace Rendania.Model
{
    [Serializable]
    public class SeasonRewardModel
    {
        public int year;
        public Season season;
        public SeasonQuarter quarter;

        public EffectsTable effectsTable;

        
        public GameDate Date => new(
            year,
            season,
            quarter
        );
    }
}
