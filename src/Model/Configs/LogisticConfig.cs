/*
 * Logistics settings, holding only a maximum distance to local storage.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Logistic" )]
    public class LogisticConfig : SO
    {
        public float maxLocalStorageDistance;
    }
}
