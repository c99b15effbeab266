using Rendania.Services.Achieves;

namespace Rendania.Services
{
    public interface IPlatformService : IService
    {
        bool IsReady { get; }
        float AchivUnlockInterval { get; }
        string UserId { get; }

        bool IsHandheldDevice();
        void UnlockAchievement( string achievementId );
        void Wishlist();
        void ShowInputKeyboard( ExternalKeyboardType type, ExternalKeyboardPosition position );
    }
}
