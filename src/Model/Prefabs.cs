using UnityEngine;

namespace Rendania.Model
{
    // Shared colours and materials of the presentation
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
