/*
 * Marker interface that declares no members for its implementers.
 */
namespace Rendania.Model
{
    public interface IPickState
    {
    }
}
