/*
 * Shows the shared SimpleWorldTooltip at a scene Transform on pointer hover, with texts from
 * localization keys that ChangeKeys can swap at runtime. The tooltip is hidden on exit and when
 * this component is disabled while showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    public class SimpleTooltipWorldTrigger : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Any Transform, passed on to the world tooltip's Show.
        /// </summary>
        [SerializeField] Transform target;

        [Header("Texts")]
        [SerializeField]
        [LocalizationString]
        string headerKey;
        [SerializeField]
        [LocalizationString]
        string descKey;

        [Header("Settings")]
        [SerializeField] bool consumeInput;
        
        bool showingTooltip;
        
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (consumeInput)
                eventData.Use();
            Show();
        }

        void Show()
        {
            showingTooltip = true;
            var hasHeader = !string.IsNullOrEmpty(headerKey);
            var hasDesc = !string.IsNullOrEmpty(descKey);
            // Both keys fill header and description, and a description key alone passes a null
            // header. With neither, only the show animation runs over the previous texts.
            if (hasHeader && hasDesc)
                GetTooltip()?.Show(
                    target,
                    GetText(headerKey),
                    GetText(descKey),
                    GetSettings());
            else if (hasDesc)
                GetTooltip()?.Show(
                    target,
                    null,
                    GetText(descKey),
                    GetSettings());
            else
                GetTooltip()?.Show(
                    target,
                    GetSettings());
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            // With consumeInput set, this trigger marks exit events as used as well as enter
            // events.
            if (consumeInput)
                eventData.Use();
            Hide();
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

        SimpleWorldTooltip GetTooltip()
        {
            return TooltipsService.Get<SimpleWorldTooltip>();
        }

        TooltipSettings GetSettings()
        {
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        public void ChangeKeys(string headerKey, string descKey)
        {
            // New keys take effect on the next pointer enter. A tooltip already showing keeps its
            // texts.
            this.headerKey = headerKey;
            this.descKey = descKey;
        }

        void Reset()
        {
            this.EnsureComponent(target, out target);
        }
    }
}
