/*
 * Base slot that reveals one unlocked progression item. The Show overloads chain: the sprite
 * version sets the icon, the text version sets or hides the amount label, and the parameterless
 * one plays the sound and particle, calls SetAsLast and activates the slot. Subclasses override
 * GetSound to choose the unlock sound.
 */
using Rendania.Model.Sound;
using Rendania.View.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD.Result
{
    public class ProgressionSlot : GameMB
    {
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text amountText;
        [SerializeField] private UIParticle unlockParticle;

        public void Show(Sprite sprite, string text)
        {
            SetUpIcon(sprite);
            Show(text);
        }

        public void Show(string text)
        {
            SetUpText(text);
            Show();
        }

        /// <summary>
        /// Called directly, it reveals the slot with whatever icon and text it already holds.
        /// </summary>
        public void Show()
        {
            PlayUnlockSound();
            PlayParticle();
            SetAsLast();

            SetActive(true);
        }

        private void SetUpIcon(Sprite sprite) => icon.sprite = sprite;

        private void SetUpText(string text)
        {
            amountText.text = text;
            // A null text hides the amount label; an empty string keeps it visible but blank.
            amountText.SetActive(text != null);
        }

        private void PlayParticle()
        {
            // The unlock particle is optional; slots without one skip it.
            if (unlockParticle == null) return;
            unlockParticle.Play();
        }

        private void PlayUnlockSound()
        {
            MB.SoundsManager.PlaySoundEffect(GetSound());
        }

        protected virtual SoundModel GetSound() => MB.Sounds.MetaRewardUnlock;

        private void EdtorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon", 0);
            this.EnsureComponent(amountText, out amountText, "Amount", 0);
            this.EnsureComponent(unlockParticle, out unlockParticle, "UnlockParticle", 0);
        }
    }
}
