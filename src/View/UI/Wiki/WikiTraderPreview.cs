/*
 * Detail view for one trader. Show stores the trader, then sets the icon and writes the name, the
 * description, and the display name of the trader's label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Trade;

namespace Rendania.View.UI.Wiki
{
    public class WikiTraderPreview : MB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private Image icon;

        private TraderModel trader;

        public void Show( TraderModel trader )
        {
            this.trader = trader;
            SetUpIcon();
            SetUpTexts();
        }

        private void SetUpIcon()
        {
            icon.sprite = trader.icon;
        }

        private void SetUpTexts()
        {
            nameText.text = trader.displayName.Text;
            descText.text = trader.description.Text;
            labelText.text = trader.label.displayName.Text;
        }

        /// <summary>
        /// Editor helper that binds the three texts and the icon by child path.
        /// </summary>
        private void EditorSetUp()
        {
            this.EnsureComponent( nameText, out nameText, "Name" );
            this.EnsureComponent( descText, out descText, "Desc" );
            this.EnsureComponent( labelText, out labelText, "Label" );
            this.EnsureComponent( icon, out icon, "IconParent/Icon" );
        }
    }
}
