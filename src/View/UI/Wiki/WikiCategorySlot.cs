/*
 * Header row for a wiki category: SetUp writes the category text first, then resizes the row to
 * fit it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Model.Configs;

namespace Rendania.View.UI.Wiki
{
    public class WikiCategorySlot : MB, ISlot
    {
        [SerializeField] private float margin = 5;
        [SerializeField] private TMP_Text text;

        public void SetUp( WikiCategory category )
        {
            SetUpText( category );
            SetAsLast();
            AdjustSize();
            SetActive( true );
        }

        private void SetUpText( WikiCategory category ) => text.SetText( category.text );

        /// <summary>
        /// Width is kept and height comes from GetRectSize, the text's preferred height plus the
        /// margin above and below: a text 30 high with margin 5 gives 40.
        /// </summary>
        private void AdjustSize() => RectTransform.sizeDelta = new Vector2( RectTransform.sizeDelta.x, GetRectSize().y );

        public override Vector2 GetRectSize() => text.GetPreferredValues() + new Vector2( 0, margin * 2 );

        private void EditorSetUp() => this.EnsureComponent( text, out text, "Text" );
    }
}
