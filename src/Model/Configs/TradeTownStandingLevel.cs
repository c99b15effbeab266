using System;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// A level of a town's standing with the settlement, and the value of trade that passes it
    /// </summary>
    [Serializable]
    public class TradeTownStandingLevel
    {
        public int valueToAdvance;
        public LocaText label;
    }
}
