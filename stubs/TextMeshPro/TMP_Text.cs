// Stand-in for TextMeshPro's texts (TMPro TMP_Text, TextMeshProUGUI): they keep their text; the preferred
// size is measured with a fixed font (36 units a line, half as wide a character), rich-text tags left out,
// lines wrapped at the rect's width.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        const float LineHeight = 36f;

        public string text = "";
        public bool enableAutoSizing;

        public float preferredHeight => GetPreferredValues().y;

        public void SetText( string sourceText ) => text = sourceText;

        // The mesh is only drawn, so there is nothing to update.
        public void ForceMeshUpdate( bool ignoreActiveState = false, bool forceTextReparsing = false ) { }

        public Vector2 GetPreferredValues()
        {
            var width = rectTransform.rect.width;
            float widest = 0f, lines = 0f;
            foreach ( var line in Regex.Replace( text ?? "", "<[^>]*>", "" ).Split( '\n' ) )
            {
                var w = line.Length * LineHeight / 2f;
                widest = Mathf.Max( widest, w );
                lines += width > 0f ? Mathf.Max( 1, Mathf.CeilToInt( w / width ) ) : 1;
            }
            return new Vector2( width > 0f ? Mathf.Min( widest, width ) : widest, lines * LineHeight );
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
