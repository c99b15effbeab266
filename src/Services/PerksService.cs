using Rendania.Model;

namespace Rendania.Services
{
    public interface IPerksService : IService
    {
        void AddPerk( string name, bool hideOnHUD );
        void RemovePerk( string name );
        bool HasPerk( EffectModel effect );
        int GetStacks( string name );
    }
}
