/*
 * Detail view for one effect. Show stores the effect, then sets the icon, tints the frame with the
 * effect's color, and writes the name, the description and a rarity label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rendania.Model;

namespace Rendania.View.UI.Wiki
{
    public class WikiEffectPreview : MB
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;

        private EffectModel effect;

        public void Show( EffectModel effect )
        {
            this.effect = effect;

            SetUpIcon();
            SetUpTexts();
        }

        private void SetUpIcon()
        {
            icon.sprite = effect.GetIcon();
            frame.color = effect.GetColor();
        }

        private void SetUpTexts()
        {
            nameText.text = effect.DisplayName;
            descText.text = effect.Description;
            // The label is resolved through GetText from a key picked by rarity, not read from the
            // effect itself.
            labelText.text = GetText( GetRarityKey() );
       }

        private string GetRarityKey()
        {
            // Each named rarity maps to its own text key; any other value falls back to the None
            // key.
            switch ( effect.rarity )
            {
                case EffectRarity.Common: return Texts.RarityKeys.Common;
                case EffectRarity.Uncommon: return Texts.RarityKeys.Uncommon;
                case EffectRarity.Rare: return Texts.RarityKeys.Rare;
                case EffectRarity.Epic: return Texts.RarityKeys.Epic;
                case EffectRarity.Legendary: return Texts.RarityKeys.Legendary;
                case EffectRarity.Mythic: return Texts.RarityKeys.Mythic;
                default: return Texts.RarityKeys.None;
            }
        }

        private void EditorSetUp()
        {
            // Editor helper that binds each text and image by its child path.
            this.EnsureComponent( nameText, out nameText, "Name" );
            this.EnsureComponent( descText, out descText, "Desc" );
            this.EnsureComponent( labelText, out labelText, "Label" );
            this.EnsureComponent( icon, out icon, "IconParent/Icon" );
            this.EnsureComponent( frame, out frame, "IconParent/Frame" );
        }
    }
}
