/*
 * Feeds a remote tooltip trigger a localized header and a description that embeds the name of a
 * chosen mouse button.
 */
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SimpleTooltipMouseButtonHelper : MB
    {
        [LocalizationString]
        [SerializeField] string header;
        [LocalizationString]
        [SerializeField] string desc;
        [SerializeField] int mouseButtonIndex;

        [SerializeField] SimpleTooltipRemoteTrigger trigger;

        void Start()
        {
            trigger.SetUp(GetHeader, GetDesc);
        }

        string GetHeader()
        {
            return header.IsNotNone() ? GetText(header) : null;
        }

        string GetDesc()
        {
            // The input name is the format argument for the description key.
            return GetText(desc, GetInputName());
        }

        string GetInputName()
        {
            // Index 2 uses GetMMBText and 1 uses GetRMBText. Every other value, including 0 and
            // negatives, uses GetLMBText.
            if (mouseButtonIndex == 2)
                return InputService.GetMMBText();

            if (mouseButtonIndex == 1)
                return InputService.GetRMBText();

            return InputService.GetLMBText();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
        }
    }
}
