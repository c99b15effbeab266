using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A good that outlives the game and is kept by the meta economy
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Meta Currency" )]
    public class MetaCurrencyModel : SO
    {
        public GoodModel good;
        public int metaValueRate = 1;
    }
}
