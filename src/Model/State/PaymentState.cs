/*
 * Holds the good to pay, its automatic payment type, the penalty model, and the effect context
 * given by type, model and id. The dueDate is compared as a GameDate.
 */
using System;
using Rendania.Model.Effects;
using Rendania.Model.Effects.Payment;

namespace Rendania.Model.State
{
    // A payment owed, due by a date
    [Serializable]
    public class PaymentState
    {
        public string model;
        public string penaltyModel;
        public string contextModel;
        public Good payment;
        public AutoPaymentType autoPaymentType;
        public EffectContextType contextType;
        public int contextId;
        public GameDate dueDate;
    }
}
