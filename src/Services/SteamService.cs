using Rendania.Services.Achieves;
using UnityEngine;

namespace Rendania.Services
{
    // Plain stand-in for the store platform's service: the store's SDK is not part of this program,
    // so no user is signed in and nothing is unlocked on the store.
    public class SteamService : Service, IPlatformService
    {
        public bool IsReady => Loaded;

        public float AchivUnlockInterval => 2f;

        public string UserId => null;

        public bool IsHandheldDevice() => false;

        public void UnlockAchievement( string achievementId ) => Log.Info( "[ACH] No store to unlock " + achievementId );

        public void Wishlist() => Application.OpenURL( "https://store.steampowered.com/app/" + Settings.platformsConfig.SteamWishlistAppId );

        public void ShowInputKeyboard( ExternalKeyboardType type, ExternalKeyboardPosition position ) =>
            Log.Info( "[INPUT] No store keyboard to show" );
    }
}
