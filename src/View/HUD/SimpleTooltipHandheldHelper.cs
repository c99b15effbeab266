/*
 * Feeds a remote tooltip trigger a header and description that switch between gamepad texts and
 * regular texts. The choice is made each time the tooltip reads them.
 */
using UnityEngine;

namespace Rendania.View.HUD
{
    public class SimpleTooltipHandheldHelper : MB
    {
        [LocalizationString]
        [SerializeField] string regularHeader;
        [LocalizationString]
        [SerializeField] string handheldHeader;
        [LocalizationString]
        [SerializeField] string regularDesc;
        [LocalizationString]
        [SerializeField] string handheldDesc;

        [SerializeField] SimpleTooltipRemoteTrigger trigger;

        void Start()
        {
            // Passes method delegates, so the input mode is checked whenever the tooltip is shown,
            // not once at Start.
            trigger.SetUp(GetHeader, GetDesc);
        }

        string GetHeader()
        {
            // A key that is not set gives null. For the header, the tooltip then uses its
            // description-only layout.
            if (InputService.IsGamepad.Value)
                return handheldHeader.IsNotNone() ? GetText(handheldHeader) : null;

            return regularHeader.IsNotNone() ? GetText(regularHeader) : null;
        }

        string GetDesc()
        {
            if (InputService.IsGamepad.Value)
                return handheldDesc.IsNotNone() ? GetText(handheldDesc) : null;

            return regularDesc.IsNotNone() ? GetText(regularDesc) : null;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
        }
    }
}
