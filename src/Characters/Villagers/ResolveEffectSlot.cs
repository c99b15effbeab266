/*
 * Displays one resolve effect for one villager: the effect's icon and a counter with the
 * villager's resolve impact from that effect. When the villager is not impacted, the icon is
 * greyscaled and the counter is left empty. The tooltip is shared and passed in through SetUp,
 * which must run first. Hovering shows the tooltip for this slot's villager and effect, and
 * leaving or disabling the slot hides it.
 */
using Rendania.Model;
using Rendania.View;
using Rendania.WorldMap;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.Characters.Villagers
{
    public class ResolveEffectSlot : GameMB, ISlot, IPointerEnterHandler, IPointerExitHandler
    {
        #region Props
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text counter;
        #endregion

        #region Construction
        private Villager villager;
        private ResolveEffectModel effect;
        private ResolveEffectTooltip tooltip;
        /// <summary>
        /// True only between this slot's ShowTooltip and HideTooltip, so OnDisable hides only a
        /// tooltip this slot opened.
        /// </summary>
        private bool showingTooltip;
        private bool isImpacted;
        private int impact;

        public void SetUp(Villager villager, ResolveEffectModel effect, ResolveEffectTooltip tooltip)
        {
            this.villager = villager;
            this.effect = effect;
            this.tooltip = tooltip;

            SetUpData();
            SetUpIcon();
            SetUpCounter();
            SetActive(true);
        }
        
        private void SetUpData()
        {
            // Impact is read once here and not refreshed afterwards; calling SetUp again
            // recomputes it.
            isImpacted = villager.IsImpactedBy(effect);
            impact = villager.GetResolveImpact(effect);
        }
        
        private void SetUpIcon()
        {
            icon.sprite = effect.icon;
            icon.material = GetMaterial();
        }

        private void SetUpCounter() => counter.text = isImpacted ? RichTextService.GetFormatedCounter(impact) : "";

        /// <summary>
        /// A null material lets the Image use its default, so impacted effects keep their colors.
        /// </summary>
        private Material GetMaterial() => isImpacted ? null : Prefabs.UIGreyscaleMaterial;
        #endregion

        #region Listeners
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) => ShowTooltip();

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) => HideTooltip();

        private void ShowTooltip()
        {
            showingTooltip = true;
            tooltip.Show(RectTransform, villager, effect);
        }

        private void HideTooltip()
        {
            tooltip.Hide(effect);
            showingTooltip = false;
        }

        private void OnDisable()
        {
            if (showingTooltip) HideTooltip();
        }
        #endregion

        #region Editor
        protected void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(counter, out counter, "Counter");
        }
        #endregion
    }
}
