// Stand-in for UniRx's Unit: the value of a stream that carries no data.
namespace UniRx
{
    public readonly struct Unit
    {
        public static readonly Unit Default = default;
    }
}
