/*
 * Names the HUD parts; LowerRight is the only one listed.
 */
namespace Rendania.View.UI
{
    public enum HUDPart
    {
        LowerRight
    }
}
