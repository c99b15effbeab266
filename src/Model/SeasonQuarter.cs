/*
 * Four quarters of a season, numbered zero to three.
 */
namespace Rendania.Model
{
    public enum SeasonQuarter
    {
        First,
        Second,
        Third,
        Fourth
    }
}
