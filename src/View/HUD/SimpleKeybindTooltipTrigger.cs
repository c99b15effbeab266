/*
 * A tooltip trigger whose description fills the localized key with one keybind's current control
 * display string.
 */
using Rendania.Services;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    [DisallowMultipleComponent]
    public class SimpleKeybindTooltipTrigger : SimpleTooltipTrigger
    {
        [SerializeField] KeybindType keybind;

        protected override string GetDesc()
        {
            return GetText(descKey, InputService.GetControlDisplayString(keybind));
        }
    }
}
