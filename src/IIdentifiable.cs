/*
 * Anything that exposes an integer identifier through its Id property.
 */
namespace Rendania
{
    public interface IIdentifiable
    {
        int Id { get; }
    }
}
