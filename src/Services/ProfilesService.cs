using System.Collections.Generic;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Rendania.Services
{
    public interface IProfilesService : IService
    {
        string GetBackupsPath();
        string GetPersistentDataPath();
        string GetDefaultFolderPath();
        bool IsIronmanEnabled();
        void UnlockIronman();
        void SaveProfiles();
    }

    // Knows where the saves live. On load the newer of the saves and their cloud-synced backups wins,
    // then old saves are moved into the default profile folder.
    public class ProfilesService : Service, IProfilesService
    {
        const string DefaultProfileFolder = "DefaultProfile";
        const string ManifestFileName = "Profiles.save";

        List<ProfileData> profiles;

        ProfileData Current => profiles[ 0 ];

        string ManifestPath => Path.Combine( GetDefaultFolderPath(), ManifestFileName );

        protected override UniTask OnLoading()
        {
            new CloudSaveValidator().ValidateCloudSaves();
            new DefaultProfileFolderFixer().Fix();
            profiles = File.Exists( ManifestPath )
                ? JsonIO.GetFromFile<List<ProfileData>>( ManifestPath )
                : new List<ProfileData> { new ProfileData() };
            // The cloud-save check compares this time against the backups' at the next start
            Current.lastPickTime = TimeService.Time;
            SaveProfiles();
            return base.OnLoading();
        }

        public bool IsIronmanEnabled() => Current.ironmanUnlocked;

        public void UnlockIronman()
        {
            Current.ironmanUnlocked = true;
            SaveProfiles();
        }

        public void SaveProfiles() => File.WriteAllText( ManifestPath, JSON.ToJson( profiles ) );

        public string GetBackupsPath() => Build.backupsPath;

        public string GetPersistentDataPath() => Application.persistentDataPath;

        public string GetDefaultFolderPath() => Path.Combine( GetPersistentDataPath(), DefaultProfileFolder );
    }
}
