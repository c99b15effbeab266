/*
 * The kinds of pick state: an effect or an order.
 */
namespace Rendania.Model
{
    public enum PickStateType
    {
        Effect,
        Order
    }
}
