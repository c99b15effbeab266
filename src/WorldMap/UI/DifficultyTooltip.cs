/*
 * Show writes all three texts before calling AnimateShow, so the tooltip appears already filled.
 * EditorSetUp binds the text fields to the children named Header, Biome and Modifiers and leaves
 * the tooltip hidden.
 */
using System.Linq;
using Rendania.Model;
using Rendania.View;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI
{
    // Tooltip of a difficulty: its name, the biome played at it and, when asked, the shown modifiers it brings
    public class DifficultyTooltip : Tooltip
    {
        [SerializeField] TMP_Text header;
        [SerializeField] TMP_Text biomeText;
        [SerializeField] TMP_Text modifiersText;

        public void Show( RectTransform target, TooltipSettings settings, DifficultyModel difficulty, BiomeModel biome, bool showModifiers )
        {
            header.text = difficulty.displayName.Text;
            biomeText.text = biome.displayName.Text;
            // Modifiers whose isShown is false are left out, and each shown one gets its own line;
            // with none shown the text is empty.
            modifiersText.text = string.Join( "\n", difficulty.modifiers.Where( m => m.isShown ).Select( m => m.effect.DisplayName ) );
            // The modifier text is filled even when it is hidden, so showModifiers decides only
            // whether it is visible.
            modifiersText.SetActive( showModifiers );
            AnimateShow( target, settings );
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureComponent( header, out header, "Header" );
            EnsureComponent( biomeText, out biomeText, "Biome" );
            EnsureComponent( modifiersText, out modifiersText, "Modifiers" );
            SetActive( false );
        }
    }
}
