using System;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A row of a game's score: its name, its tooltip (with {0} for the tier's threshold) and its points
    /// </summary>
    [Serializable]
    public class ChallengeScoreSource
    {
        public LocaText label;
        public LocaText tooltip;
        public int basePoints;
    }
}
