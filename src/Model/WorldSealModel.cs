/*
 * Asset naming the world-map field a seal lies on.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/World/Seal" )]
    public class WorldSealModel : SO
    {
        public Vector3Int field;
    }
}
