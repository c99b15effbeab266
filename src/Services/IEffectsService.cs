using Rendania.Model;

namespace Rendania.Services
{
    public interface IEffectsService : IService
    {
        int GetResolveFor( ResolveEffectModel model );
        bool AreTradeRoutesBlocked();
    }
}
