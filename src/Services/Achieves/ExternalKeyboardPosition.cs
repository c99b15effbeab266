/*
 * Two placements for an external keyboard: Bottom is 0, Top is 1.
 */
namespace Rendania.Services.Achieves
{
    public enum ExternalKeyboardPosition
    {
        Bottom,
        Top
    }
}
