using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Relic" )]
    public class RelicModel : BuildingModel
    {
        public bool isGladeEvent;
        public DangerLevel dangerLevel;

        public bool IsDangerous => dangerLevel != DangerLevel.None;
    }
}
