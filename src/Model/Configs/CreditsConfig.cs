/*
 * Credits data: a first and a last world seal, and the credit sections in array order.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Credits" )]
    public class CreditsConfig : SO
    {
        public WorldSealModel firstCreditsSeal;
        public WorldSealModel lastSeal;
        public CreditsSection[] sections;
    }
}
