using UnityEngine;

namespace Rendania.Model
{
    // The work that a villager is assigned to
    [CreateAssetMenu( menuName = "Rendania/Profession" )]
    public class ProfessionModel : SO
    {
        public LocaText displayName;
    }
}
