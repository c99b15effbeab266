/*
 * Where a reputation change comes from; Resolve is the only source.
 */
namespace Rendania.Model
{
    public enum ReputationChangeSource
    {
        Resolve
    }
}
