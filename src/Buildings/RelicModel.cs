using Rendania.Model;
using UnityEngine;

namespace Rendania.Buildings
{
    [CreateAssetMenu( menuName = "Rendania/Buildings/Relic" )]
    public class RelicModel : BuildingModel
    {
        public bool isGladeEvent;
        public DangerLevel dangerLevel;
        public LabelModel label;

        public bool IsDangerous => dangerLevel != DangerLevel.None;
    }
}
