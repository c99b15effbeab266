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
        void SaveProfiles();
    }

    // Knows where the saves live. On load the newer of the saves and their cloud-synced backups wins,
    // then old saves are moved into the default profile folder.
    public class ProfilesService : Service, IProfilesService
    {
        const string DefaultProfileFolder = "DefaultProfile";

        protected override UniTask OnLoading()
        {
            new CloudSaveValidator().ValidateCloudSaves();
            new DefaultProfileFolderFixer().Fix();
            return base.OnLoading();
        }

        public string GetBackupsPath() => Build.backupsPath;

        public string GetPersistentDataPath() => Application.persistentDataPath;

        public string GetDefaultFolderPath() => Path.Combine( GetPersistentDataPath(), DefaultProfileFolder );

        /// <summary>
        /// The profiles manifest: the default profile, picked now. Cloud-save checks compare these times.
        /// </summary>
        public void SaveProfiles()
        {
            Directory.CreateDirectory( GetDefaultFolderPath() );
            var profiles = new List<ProfileData> { new ProfileData { lastPickTime = TimeService.Time } };
            File.WriteAllText( Path.Combine( GetDefaultFolderPath(), "Profiles.save" ), JSON.ToJson( profiles ) );
        }
    }
}
