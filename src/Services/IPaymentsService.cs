/*
 * Contract to register a payment effect with its context: the context type, model name and id.
 */
using Rendania.Model.Effects;
using Rendania.Model.Effects.Payment;

namespace Rendania.Services
{
    public interface IPaymentsService : IService
    {
        void AddPayment( PaymentEffectModel model, EffectContextType contextType, string contextModel, int contextId );
    }
}
