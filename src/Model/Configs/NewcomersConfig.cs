/*
 * Newcomer settings: a float interval and an int amount of newcomers.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu( menuName = "Rendania/Configs/Newcomers" )]
    public class NewcomersConfig : SO
    {
        public float interval;
        public int amount;
    }
}
