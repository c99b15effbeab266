using Rendania.Model;

namespace Rendania.Services
{
    public interface IAltarService : IService
    {
        bool HasActivePick();
        bool CanBuy( AltarEffectModel model );
        void Pick( AltarEffectModel effect );
    }
}
