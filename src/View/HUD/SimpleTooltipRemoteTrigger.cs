/*
 * Shows a shared SimpleTooltip, or its list variant, on pointer hover, with texts pulled from
 * delegates that another component supplies through SetUp. A source that was never set gives null
 * text. The tooltip is hidden on pointer exit and when this component is disabled while it is
 * showing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    public class SimpleTooltipRemoteTrigger : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool showAsList;
        [SerializeField] bool consumeInput;

        Func<string> headerSource;
        Func<string> descSource;

        bool showingTooltip;


        /// <summary>
        /// Replaces only the description source. headerSource keeps its earlier value, or stays
        /// null if it was never set.
        /// </summary>
        public void SetUp(Func<string> descSource)
        {
            this.descSource = descSource;
        }

        public void SetUp(Func<string> headerSource, Func<string> descSource)
        {
            this.headerSource = headerSource;
            this.descSource = descSource;
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // Marks the event as used for any other handler that checks it.
            if (consumeInput)
                eventData.Use();
            Show();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            Hide();
        }

        void Show()
        {
            showingTooltip = true;
            GetTooltip()?.Show(
                RectTransform,
                headerSource?.Invoke(),
                descSource?.Invoke(),
                GetSettings());
        }

        void Hide()
        {
            GetTooltip()?.Hide();
            showingTooltip = false;
        }

        void OnDisable()
        {
            // The flag keeps disabling this trigger from closing a tooltip it did not open.
            if (showingTooltip)
                Hide();
        }

        public void RefreshTexts()
        {
            // Re-reads both sources into the tooltip without replaying the show animation.
            GetTooltip()?.SetTexts(headerSource?.Invoke(), descSource?.Invoke());
        }

        TooltipSettings GetSettings()
        {
            // Settings come from an optional TooltipSettingsOverride on the same object.
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        SimpleTooltip GetTooltip() => showAsList ? TooltipsService.Get<SimpleListTooltip>() : TooltipsService.Get<SimpleTooltip>();
    }
}
