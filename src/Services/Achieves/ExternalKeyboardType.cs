/*
 * Two external keyboard layouts: Default is 0, Numeric is 1.
 */
namespace Rendania.Services.Achieves
{
    public enum ExternalKeyboardType
    {
        Default,
        Numeric
    }
}
