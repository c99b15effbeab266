namespace Rendania.View
{
    // A view that stands in a list of its kind
    public interface ISlot
    {
    }
}
