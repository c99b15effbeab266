/*
 * Shows a SimpleTooltip at a target rect while the pointer hovers, with header and description
 * taken from localization keys. Subclasses can build the description differently. It uses the
 * tooltip assigned in the inspector, or else the shared one from TooltipsService, and hides it on
 * exit or when disabled while showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View.HUD
{
    public class SimpleTooltipTrigger : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] SimpleTooltip tooltip;
        [SerializeField] RectTransform target;

        [SerializeField] [LocalizationString]
        string headerKey;
        [SerializeField] [LocalizationString]
        protected string descKey;
        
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
            // Both keys give the full layout, and a description alone passes a null header for the
            // description-only layout. Without a description key, only the show animation runs and
            // the previous texts stay, even if a header key is set.
            if (hasHeader && hasDesc)
                GetTooltip()?.Show(
                    target,
                    GetText(headerKey),
                    GetDesc(),
                    GetSettings());
            else if (hasDesc)
                GetTooltip()?.Show(
                    target,
                    null,
                    GetDesc(),
                    GetSettings());
            else
                GetTooltip()?.Show(
                    target,
                    GetSettings());
        }

        /// <summary>
        /// Keybind subclasses override this to add format arguments to descKey.
        /// </summary>
        protected virtual string GetDesc()
        {
            return GetText(descKey);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            Hide();
        }

        void Hide()
        {
            GetTooltip()?.Hide();
            showingTooltip = false;
        }

        void OnDisable()
        {
            // The flag keeps disabling this trigger from closing a tooltip another element is
            // showing.
            if (showingTooltip)
                Hide();
        }

        SimpleTooltip GetTooltip()
        {
            // A tooltip assigned in the inspector takes priority over the shared instance.
            return tooltip ?? TooltipsService.Get<SimpleTooltip>();
        }

        TooltipSettings GetSettings()
        {
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        void Reset()
        {
            // Unity calls Reset when the component is added or reset in the editor.
            this.EnsureComponent(target, out target);
        }
    }
}
