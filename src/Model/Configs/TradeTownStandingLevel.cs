using System;

namespace Rendania.Model.Configs
{
    // A level of a town's standing with the settlement, and the value of trade that passes it
    [Serializable]
    public class TradeTownStandingLevel
    {
        public int valueToAdvance;
        public LocaText label;
    }
}
