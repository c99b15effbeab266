using Rendania.Model.Configs;
using UnityEngine;

namespace Rendania.Model
{
    // The game's data: models and configs, loaded from Resources/Settings
    [CreateAssetMenu( menuName = "Rendania/Settings" )]
    public class Settings : SO
    {
        public CreditsConfig creditsConfig;
        public LocaConfig locaConfig;
        public PlatformsConfig platformsConfig;
        public PluginsConfig pluginsConfig;
        public TwitchConfig twitchConfig;
    }
}
