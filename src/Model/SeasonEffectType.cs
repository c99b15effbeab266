/*
 * Kinds of season effect; SimplePerk is the only one.
 */
namespace Rendania.Model
{
    public enum SeasonEffectType
    {
        SimplePerk
    }
}
