/*
 * The three seasons, numbered from zero in declared order.
 */
namespace Rendania.Model
{
    public enum Season
    {
        Drizzle,
        Clearance,
        Storm
    }
}
