namespace Rendania.View
{
    // The points of its parent that a rect may be anchored to
    public enum AnchorPresets
    {
        BottomLeft,
        MiddleCenter
    }
}
