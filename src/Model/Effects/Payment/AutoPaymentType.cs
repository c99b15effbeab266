namespace Rendania.Model.Effects.Payment
{
    // When a payment is paid by itself: never, as soon as the goods are there, or on its due date
    public enum AutoPaymentType
    {
        Off,
        Instant,
        OnDueDate
    }
}
