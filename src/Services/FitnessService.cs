using Rendania.Model;

namespace Rendania.Services
{
    public interface IFitnessService : IService
    {
        bool Fits( EffectModel effect );
    }
}
