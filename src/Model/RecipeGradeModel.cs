/*
 * Grade asset; GetTMPIcon builds a TextMeshPro sprite tag from the lowercased name, so Gold gives
 * <sprite name="gold">.
 */
using UnityEngine;

namespace Rendania.Model
{
    [CreateAssetMenu( menuName = "Rendania/Recipe Grade" )]
    public class RecipeGradeModel : SO
    {
        public Sprite icon;
        public Sprite frameIcon;
        public LocaText description;

        public string GetTMPIcon() => "<sprite name=\"" + Name.ToLowerInvariant() + "\">";
    }
}
