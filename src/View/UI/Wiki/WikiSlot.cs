/*
 * Base for wiki list slots with a label, an optional icon and a highlight. Locked entries get a
 * disabled button and locked text. Subclasses supply the click action, icon, unlock state and
 * unlock level. SetUpText and SetUpSlot read these when a subclass sets up its slot. Pick triggers
 * the same action as a click.
 */
using Rendania.Model.Configs;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public abstract class WikiSlot : MB
    {
        [SerializeField]
        Button button;

        [SerializeField]
        TextMeshProUGUI textMesh;

        [SerializeField]
        UIHighlight highlight;

        [SerializeField]
        Image icon;

        [Header("Text Bounds")]
        [SerializeField]
        float withImageLeftOffset = 60;

        [SerializeField]
        float withoutImageLeftOffset = 10;

        [Header("Manual Refs")]
        [SerializeField]
        Sprite lockedIcon;

        void Start()
        {
            button.AddCallback(OnClick);
        }

        protected abstract void OnClick();
        protected abstract Sprite GetIcon();
        protected abstract bool IsUnlocked();
        protected abstract int GetUnlockLevel();

        protected void SetUpSlot()
        {
            SetUpIcon(GetIcon());
            SetUpButton();
        }

        protected void SetUpText(string unlockedText)
        {
            // Debug mode shows the real name even on locked entries.
            textMesh.SetText(ShouldShowName() ? unlockedText : GetLockedText());
        }

        bool ShouldShowName()
        {
            if (IsDebugMode) {
                return true;
            }

            return IsUnlocked();
        }

        string GetLockedText()
        {
            // A level of zero or less uses the generic locked text. Otherwise the level is shown
            // one higher, so an unlock level of 2 appears as 3.
            if (GetUnlockLevel() <= 0) {
                return GetText("GameUI_OrdersPopup_Locked");
            }

            return GetText("GameUI_WikiPopup_LockedByLevelSlot", GetUnlockLevel() + 1);
        }

        public void Pick() => OnClick();

        public void Highlight() => highlight.ForceHighlight();
        public void Unhilight() => highlight.ForceUnhighlight();

        void SetUpIcon(Sprite sprite)
        {
            // Without a sprite, the icon's parent is hidden and the text starts
            // withoutImageLeftOffset from the left (10 by default). With a sprite it starts at
            // withImageLeftOffset (60) to clear the icon.
            if (sprite == null) {
                icon.SetParentActive(false);
                textMesh.rectTransform.SetLeft(withoutImageLeftOffset);
                return;
            }

            // A locked slot shows lockedIcon in place of its own sprite.
            icon.sprite = IsUnlocked() ? sprite : lockedIcon;
            icon.SetParentActive(true);
            textMesh.rectTransform.SetLeft(withImageLeftOffset);
        }

        void SetUpButton()
        {
            // Only unlock state decides interactability, so debug mode shows a locked entry's name
            // but leaves its button disabled.
            button.interactable = IsUnlocked();
        }

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(highlight, out highlight, "Highlight");
            this.EnsureComponent(textMesh, out textMesh, "Text");
            this.EnsureComponent(icon, out icon, "Icon/Icon");
        }
    }
}
