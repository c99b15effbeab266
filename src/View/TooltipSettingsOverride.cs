using UnityEngine;

namespace Rendania.View
{
    // Placement that a tooltip trigger on the same object asks for instead of the tooltip's own
    public class TooltipSettingsOverride : MonoBehaviour
    {
        public TooltipSettings settings;
    }
}
