/*
 * One score row: display label, tooltip text, points after the multiplier, and the count (zero for
 * flat bonuses).
 */
using System;

namespace Rendania.View.HUD.Result
{
    [Serializable]
    public class ScoreData
    {
        public string label;
        public string tooltip;
        public int points;
        public int amount;
    }
}
