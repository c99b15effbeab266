namespace Rendania.Model
{
    /// <summary>
    /// An entry of a drop table; Chance runs from 0 to 100
    /// </summary>
    public interface IDrop<T>
    {
        float Chance { get; }
        T Value { get; }
    }
}
