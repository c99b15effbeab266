using System.Collections.Generic;

namespace Rendania.Model.Trade
{
    // What an assault on a trader took and what it cost
    public class TraderAssaultResult
    {
        public List<Good> goods;
        public List<EffectModel> stolenEffects;
        public int villagersKilled;
        public List<EffectModel> consequences;
    }
}
