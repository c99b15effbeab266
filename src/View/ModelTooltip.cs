/*
 * Fills a tooltip with a model's name, optional label, description and icon, then shows it at a
 * target through the base tooltip's AnimateShow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View
{
    // Tooltip of a model: its name, label, description and icon
    public class ModelTooltip : Tooltip
    {
        [SerializeField] TMP_Text nameText;
        [SerializeField] TMP_Text labelText;
        [SerializeField] TMP_Text descText;
        [SerializeField] Image icon;

        /// <summary>
        /// The overload without a label passes null, which keeps the label object hidden.
        /// </summary>
        public void Show( RectTransform target, string name, string desc, Sprite icon ) => Show( target, name, null, desc, icon );

        /// <summary>
        /// A model without a label hides the label.
        /// </summary>
        public void Show( RectTransform target, string name, string label, string desc, Sprite icon )
        {
            nameText.text = name;
            labelText.text = label;
            labelText.SetActive( !string.IsNullOrEmpty( label ) );
            descText.text = desc;
            this.icon.sprite = icon;
            // Every field is filled before showing, so the previous model's contents are replaced
            // before the tooltip appears.
            AnimateShow( target );
        }

        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            EnsureComponent( nameText, out nameText, "Name" );
            EnsureComponent( labelText, out labelText, "Label" );
            EnsureComponent( descText, out descText, "Desc" );
            EnsureComponent( icon, out icon, "Icon" );
            // Starts inactive, so the tooltip appears only once Show places it.
            SetActive( false );
        }
    }
}
