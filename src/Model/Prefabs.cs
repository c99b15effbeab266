/*
 * Asset of shared presentation values: six colours named by rarity from common to mythic, two
 * light tints and two UI materials, greyscale and sepia, all set in the asset.
 */
using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// Shared colours and materials of the presentation
    /// </summary>
    [CreateAssetMenu( menuName = "Rendania/Settings/Prefabs" )]
    public class Prefabs : SO
    {
        public Color commonColor;
        public Color uncommonColor;
        public Color rareColor;
        public Color epicColor;
        public Color legendaryColor;
        public Color mythicColor;
        public Color LightRed;
        public Color LightGreen;
        public Material UIGreyscaleMaterial;
        public Material UISepiaMaterial;
    }
}
