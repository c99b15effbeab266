/*
 * A tooltip trigger whose description fills the localized key with the display strings of several
 * keybinds.
 */
using System.Linq;
using Rendania.Services;
using TMPro;
using UnityEngine;

namespace Rendania.View.HUD
{
    [DisallowMultipleComponent]
    public class SimpleKeybindListTooltipTrigger : SimpleTooltipTrigger
    {
        [SerializeField] KeybindType[] keybinds;

        protected override string GetDesc()
        {
            // Passes the display strings as format arguments in array order.
            return GetText(descKey,
                keybinds.Select(InputService.GetControlDisplayString).ToArray());
        }
    }
}
