/*
 * Contract pairing each credits check with a show call, for seal, last-seal and ironman credits.
 */
using Rendania.Model;

namespace Rendania.Services
{
    public interface ICreditsService : IService
    {
        bool ShouldShowSealCredits( WorldSealModel seal );
        bool ShouldShowLastSealCredits( WorldSealModel seal );
        bool ShouldShowIronmanCredits();
        void ShowSealCredits();
        void ShowLastSealCredits();
        void ShowIronmanCredits();
    }
}
