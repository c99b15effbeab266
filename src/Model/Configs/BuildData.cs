using UnityEngine;

namespace Rendania.Model.Configs
{
    /// <summary>
    /// What this build is: its platform and debug switches, loaded from Resources/BuildData
    /// </summary>
    public class BuildData : SO
    {
        public BuildPlatform platform;
        public bool isPlatformEnabled;
        public bool isExperimental;
        public bool hideMissingTextsMarkup;
        public bool simulateHandheld;
        public bool assertions = true;
        public bool deepLogs;
        public bool separateExperimentalApp;
        public string backupsPath;
        public WorldSealModel debugSeal;
        [SerializeField] bool internalDebug;

        public bool InternalDebug => internalDebug;

        public bool HasSeparateExperimentalApp() => separateExperimentalApp;

        /// <summary>
        /// Platforms that sync a backups folder to the cloud name it here.
        /// </summary>
        public bool HasBackupsFolder() => !string.IsNullOrEmpty( backupsPath );
    }
}
