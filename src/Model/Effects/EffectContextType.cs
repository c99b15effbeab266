/*
 * The kinds of context an effect is applied in, passed to OnApply as contextType.
 */
namespace Rendania.Model.Effects
{
    public enum EffectContextType
    {
        None,
        Building,
        Order,
        Event,
        Incident,
        Roll,
        Threat,
        ParentEffect,
        Deposit
    }
}
