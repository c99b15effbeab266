/*
 * Nine named bindings, from input modifiers to mouse buttons, cancel and pause.
 */
namespace Rendania.Services
{
    // The bindings that tooltips name
    public enum KeybindType
    {
        InputModifierMore,
        InputModifierAlternative,
        ResetRecipesPopup,
        RemovalButton,
        LMB,
        RMB,
        MMB,
        Cancel,
        Pause
    }
}
