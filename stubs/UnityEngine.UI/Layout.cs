// Stand-in for the engine's UI layout and scrolling (UnityEngine.UI LayoutGroup, VerticalLayoutGroup,
// LayoutRebuilder, ScrollRect): they keep their values; the stand-in draws nothing, so it lays nothing out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate( RectTransform layoutRoot ) { }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition;
    }
}
