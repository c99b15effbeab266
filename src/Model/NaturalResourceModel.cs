using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A tree or another resource of the forest, and the good it gives when it is cut down
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Map/Natural Resource" )]
    public class NaturalResourceModel : SO
    {
        public GoodRef refGood;

        public string RefGoodName => refGood.Name;
    }
}
