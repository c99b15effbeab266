/*
 * Shows a building model's icon and, while the pointer is over it, the shared model tooltip with
 * the building's name, category name, description and icon. SetUp stores the model, sets the icon
 * and activates the slot. The pointer events come from the TooltipTrigger subscriptions made in
 * Start.
 */
using Rendania.Buildings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.UI
{
    public class StaticBuildingSlot : MB
    {
        [SerializeField]
        Image icon;

        [SerializeField]
        TooltipTrigger trigger;

        BuildingModel model;

        void Start()
        {
            StartTriggers();
        }

        void StartTriggers()
        {
            // AddTo ties both subscriptions to this component, so they end when it is destroyed.
            trigger.OnPointerEnter
                .Subscribe(_ => ShowTooltip())
                .AddTo(this);

            trigger.OnPointerExit
                .Subscribe(_ => HideTooltip())
                .AddTo(this);
        }

        public void SetUp(BuildingModel model)
        {
            this.model = model;
            SetUpIcon();
            Activate();
        }

        void SetUpIcon()
        {
            icon.sprite = model.icon;
        }

        void ShowTooltip()
        {
            // The tooltip is fetched from the service on each hover and anchored to this slot's
            // RectTransform. Hide passes the same RectTransform.
            TooltipsService
                .Get<ModelTooltip>()
                .Show(RectTransform, model.displayName.Text, model.category.displayName.Text, model.Description, model.icon);
        }

        void HideTooltip()
        {
            TooltipsService
                .Get<ModelTooltip>()
                .Hide(RectTransform);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(icon, out icon);
        }
    }
}
