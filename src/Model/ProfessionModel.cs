using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// The work that a villager is assigned to
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Profession" )]
    public class ProfessionModel : SO
    {
        public LocaText displayName;
        [SerializeField] int maxCapacity = 1;

        /// <summary>
        /// How many goods a villager of this profession carries at once.
        /// </summary>
        public int MaxCapacity => maxCapacity;
    }
}
