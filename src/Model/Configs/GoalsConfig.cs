/*
 * Unity asset, created from the editor's Create menu, holding a label and active flag.
 */
using UnityEngine;

namespace Rendania.Model.Configs
{
    [CreateAssetMenu(menuName = "Rendania/Configs/Goals")]
    public class GoalsConfig : SO
    {
        public LabelModel legacyCategory;
        public bool isActive = true;
    }
}
