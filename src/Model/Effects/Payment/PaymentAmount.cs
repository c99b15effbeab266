using System;

namespace Rendania.Model.Effects.Payment
{
    // How many times the cost of a payment is due
    [Serializable]
    public class PaymentAmount
    {
        public int amount = 1;

        public int CalculateAmountToPay() => amount;
    }
}
