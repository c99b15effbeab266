/*
 * Monitor settings, holding only the minimum for the low-food alert.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Monitors" )]
    public class MonitorsConfig : SO
    {
        public int lowFoodMinToAlert;
    }
}
