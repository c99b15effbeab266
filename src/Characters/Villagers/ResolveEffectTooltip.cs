/*
 * Fills a tooltip with one resolve effect's icon, name, label and description, plus the given
 * villager's resolve impact from that effect. It tints the resolve texts by the sign of the
 * effect's resolve value and animates in next to the hovered slot. The three-argument Show stores
 * the villager and delegates to the one-argument Show, which reuses whichever villager was stored
 * last. Hide takes the effect so that a slot can close the tooltip only while it still shows that
 * slot's effect.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.ColorUtility;

namespace Rendania.Characters.Villagers
{
    /// <summary>
    /// This tooltip is not included in the general hierarchy of Tooltips (parent-child) since it has own handling logic.
    /// This is because this tooltip needs to be set separately for each visible slot (not only one, global instance)
    /// I.e. has to display an info based on the slot the mouse pointer is on 
    /// </summary>
    public class ResolveEffectTooltip : Tooltip
    {
        #region Props
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text labelText;
        [SerializeField] private TMP_Text descText;
        [SerializeField] private TMP_Text resolveCounter;
        [SerializeField] private TMP_Text[] resolveTexts;
        #endregion

        #region Construction
        private Villager villager;
        private ResolveEffectModel model;

        public void Show(RectTransform target, Villager villager, ResolveEffectModel model)
        {
            this.villager = villager;
            this.model = model;
            
            Show(model);
            AnimateShow(target);
        }

        public void Show(ResolveEffectModel model)
        {
            this.model = model;
            
            SetUpIcon();
            SetUpDynamicTexts();
            SetUpColors(GetStatusColor());
            SetActive(true);
        }

        public void Hide(ResolveEffectModel model)
        {
            // Compares by reference: if the pointer has already moved to another slot and that
            // slot's effect is shown, an exit from the earlier slot leaves the tooltip open.
            if (this.model != model) return;

            ForceHide();
        }
        
        private void SetUpIcon()
        {
            icon.sprite = model.icon;
        }

        private void SetUpDynamicTexts()
        {
            nameText.text = model.displayName.Text;
            descText.text = model.description.Text;
            labelText.text = model.label.ToString();
            resolveCounter.text = RichTextService.GetFormatedCounter(villager.GetResolveImpact(model));
        }

        private void SetUpColors(Color color)
        {
            // Every text in resolveTexts gets the same status color; an empty array leaves all
            // colors unchanged.
            foreach (var resolveText in resolveTexts) resolveText.color = color;
        }
        
        /// <summary>
        /// Zero counts as negative: an effect with resolve 0 gets LightRed, while resolve 1 gets
        /// LightGreen.
        /// </summary>
        private Color GetStatusColor() => model.resolve <= 0 ? Prefabs.LightRed : Prefabs.LightGreen;
        #endregion

        #region Showing
        protected override float GetShowDelay() => Settings.tooltipsConfig.resolveEffectDelay;
        #endregion
        
        #region Editor
        protected override void EditorSetUp()
        {
            base.EditorSetUp();
            
            this.EnsureComponent(icon, out icon, "IconParent/Icon");
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(labelText, out labelText, "Label");
            this.EnsureComponent(descText, out descText, "Desc");
            this.EnsureComponent(resolveCounter, out resolveCounter, "Resolve/Counter");
            this.EnsureArray(resolveTexts, out resolveTexts, "Resolve");
        }
        #endregion
    }
}
