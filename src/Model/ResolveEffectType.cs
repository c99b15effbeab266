/*
 * The scopes a resolve effect can take: local, global or race.
 */
namespace Rendania.Model
{
    public enum ResolveEffectType
    {
        Local,
        Global,
        Race
    }
}
