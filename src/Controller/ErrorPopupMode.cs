/*
 * Names the modes of the error popup; the game controller shows it with Generic when loading
 * fails.
 */
namespace Rendania.Controller
{
    public enum ErrorPopupMode
    {
        Generic,
        Validation
    }
}
