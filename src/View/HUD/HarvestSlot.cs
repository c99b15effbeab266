/*
 * One button of the harvest marking HUD, tied either to a natural resource model or to the cancel
 * action. The owner calls SetUp with a click handler. From then on, a one-second interval
 * recomputes whether the button is usable, and a per-frame check fires the same handler when the
 * bound shortcut is pressed. Outside tutorials both conditions return true, so the button stays
 * usable. Inside a tutorial it needs a camp producing this resource with at least one worker. The
 * tooltip text is built on demand and explains whichever condition blocks the button, or else
 * lists the input modifiers.
 */
using Rendania.Buildings;
using Rendania.Model;
using System;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class HarvestSlot : GameMB
    {
        [SerializeField] private Button button;
        [SerializeField] private GameObject highlight;
        [SerializeField] private SimpleTooltipRemoteTrigger tooltipTrigger;

        [Header("Manual")]
        [SerializeField] private NaturalResourceModel model;
        [SerializeField] private bool isCancel;

        /// <summary>
        /// The handler receives the slot itself, so one callback can serve several slots and tell
        /// them apart. It is only invoked after SetUp has assigned it.
        /// </summary>
        private Action<HarvestSlot> onClick;

        public NaturalResourceModel Model => model;
        public bool IsCancel => isCancel;

        private void Start()
        {
            tooltipTrigger.SetUp(GetTooltipText);
        }

        public void SetUp(Action<HarvestSlot> onClick)
        {
            this.onClick = onClick;
            SetUpButton();
            SetUpSlowUpdate();
            SetUpUpdate(UpdateInput, true);
        }

        private void SetUpButton()
        {
            button.OnClickAsObservable().Subscribe(_ => OnClick()).AddTo(this);
        }

        private void SetUpSlowUpdate()
        {
            // Runs once right away, so the interactable state is correct before the first interval
            // tick.
            SlowUpdate();
            RXService.Interval(1f, true).Subscribe(_ => SlowUpdate()).AddTo(this);
        }

        private void OnClick()
        {
            onClick(this);
        }

        public void Pick()
        {
            highlight.SetActive(true);
        }

        public void UnPick()
        {
            highlight.SetActive(false);
        }

        /// <summary>
        /// Outside a tutorial this returns true without scanning. Inside one, it looks for any camp
        /// whose recipes produce this slot's good.
        /// </summary>
        public bool IsAnyCampBuilt()
        {
            if (!TutorialService.IsAnyTutorial(Biome))
            {
                return true;
            }

            foreach (var camp in BuildingsService.Camps.Values)
            {
                if (IsProducingCurrentResource(camp))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both tests apply to the same camp. A matching camp with no workers doesn't count, even
        /// if a non-matching camp has workers.
        /// </summary>
        public bool IsAnyForagerWorking()
        {
            if (!TutorialService.IsAnyTutorial(Biome))
            {
                return true;
            }

            foreach (var camp in BuildingsService.Camps.Values)
            {
                if (IsProducingCurrentResource(camp) && camp.CountWorkers() > 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsProducingCurrentResource(Camp camp)
        {
            // A camp matches when any of its recipes outputs a good whose name equals the model's
            // RefGoodName.
            return Array.Exists(camp.model.recipes, c => c.refGood.Name == Model.RefGoodName);
        }

        private void SlowUpdate()
        {
            button.interactable = IsAnyCampBuilt() && IsAnyForagerWorking();
        }

        /// <summary>
        /// The missing-camp text takes precedence over the missing-forager text. Both can only
        /// appear inside a tutorial, since outside one the checks return true.
        /// </summary>
        private string GetTooltipText()
        {
            if (!IsAnyCampBuilt())
            {
                return GetText("GameUI_HUD_Harvest_NoCamps");
            }

            if (!IsAnyForagerWorking())
            {
                return GetText("GameUI_HUD_Harvest_NoForagers");
            }

            if (IsCancel)
            {
                return
                    GetText("GameUI_HUD_Harvest_Cancel",
                            InputService.GetControlDisplayString(InputConfig.InputModifierMore),
                            InputService.GetControlDisplayString(
                                InputConfig.InputModifierAlternative),
                            InputService.GetOptionalControlDisplayString(
                                InputConfig.ClearingTreesMarking));
            }

            return
                GetText("GameUI_HUD_Harvest_Default",
                        InputService.GetControlDisplayString(InputConfig.InputModifierMore),
                        InputService.GetControlDisplayString(InputConfig.InputModifierControl),
                        InputService.GetControlDisplayString(InputConfig.InputModifierAlternative),
                        InputService.GetOptionalControlDisplayString(
                            InputConfig.MarkingTrees));
        }

        private void UpdateInput()
        {
            // The shortcut honours interactable, so the keyboard can't trigger a click the button
            // itself would refuse.
            if (button.interactable && InputService.WasTriggered(GetShortcutAction()))
            {
                OnClick();
            }
        }

        private InputAction GetShortcutAction()
        {
            // Cancel slots listen for the clearing shortcut, the others for the marking shortcut.
            // These are the same actions the tooltip texts display.
            return IsCancel ? InputConfig.ClearingTreesMarking : InputConfig.MarkingTrees;
        }

        public void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
            EnsureComponent(highlight, out highlight, "Highlight");
            // Leaves the highlight hidden in the set-up prefab.
            UnPick();
        }

    }
}
