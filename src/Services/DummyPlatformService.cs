/*
 * Implements IPlatformService with no platform backend. It reports ready at once, returns a fixed
 * user id and unlocks achievements on a two-second interval. Achievement unlocks and keyboard
 * requests are only logged, and wishlisting opens the configured wishlist URL.
 */
using Rendania.Model.Configs;
using Rendania.Services.Achieves;
using UnityEngine;

namespace Rendania.Services {
public class DummyPlatformService : Service, IPlatformService {
    public bool IsReady => true;

    public float AchivUnlockInterval => 2f;

    public string UserId => "Dummy User Id";

    public bool IsHandheldDevice() {
        // Handheld is reported only when both the build's InternalDebug and simulateHandheld flags
        // are set.
        return Serviceable.Build.InternalDebug &&
               Serviceable.Build.simulateHandheld;
    }

    public void UnlockAchievement(string achievementId)
    {
        Log.Info("[ACH] Would unlock " + achievementId);
    }

    public void Wishlist()
    {
        Application.OpenURL(
            Serviceable.Settings.platformsConfig.EpicWishlistURL);
    }

    public void ShowInputKeyboard(
        ExternalKeyboardType     type,
        ExternalKeyboardPosition position) {
        Log.Info("Would show external " + (object)type + " keyboard positioned on " +
                 (object)position);
    }
}
}
