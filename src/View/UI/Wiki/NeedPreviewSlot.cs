/*
 * Shows a need's icon and, while hovered, a tooltip with its name, description and icon. It
 * records whether it opened the tooltip. Disabling the slot then hides that tooltip through
 * OnDisable.
 */
using Rendania.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI.Wiki
{
    public class NeedPreviewSlot : MB
    {
        [SerializeField]
        Image icon;

        [SerializeField]
        TooltipTrigger trigger;

        NeedModel model;
        bool showingTooltip;

        void Start()
        {
            trigger.OnPointerEnter
                .Subscribe(_ => ShowTooltip())
                .AddTo(this);

            trigger.OnPointerExit
                .Subscribe(_ => HideTooltip())
                .AddTo(this);
        }

        /// <summary>
        /// Subclasses may override this. SetUp also activates the slot.
        /// </summary>
        public virtual void SetUp(NeedModel model)
        {
            this.model = model;

            SetUpIcon();

            SetActive(true);
        }

        void SetUpIcon()
        {
            icon.sprite = model.presentation.GetIcon();
        }

        void ShowTooltip()
        {
            // The flag is set even when no ModelTooltip is found. A later OnDisable then calls
            // HideTooltip, whose null-conditional call is skipped as well.
            showingTooltip = true;

            TooltipsService
                .Get<ModelTooltip>()
                ?.Show(RectTransform,
                    model.DisplayName,
                    model.Description,
                    model.presentation.GetIcon());
        }

        void HideTooltip()
        {
            TooltipsService
                .Get<ModelTooltip>()
                ?.Hide(RectTransform);

            showingTooltip = false;
        }

        void TryHidingTooltip()
        {
            if (showingTooltip) {
                HideTooltip();
            }
        }

        void OnDisable() => TryHidingTooltip();

        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(trigger, out trigger);
        }
    }
}
