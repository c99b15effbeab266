/*
 * Keeps the backups folder and the persistent data folder in step on platforms that have a backups
 * folder. The newest lastPickTime in each side's profile manifest decides the direction. When the
 * backup is strictly newer, it is copied over the main data. Otherwise the main data is copied
 * into the backups, which also happens when no backup manifest exists yet. Copies overwrite
 * existing files and skip Player.log and any folder named Unity, and any exception is logged and
 * swallowed by ValidateCloudSaves.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Rendania.Services
{
    public class CloudSaveValidator : Serviceable
    {
        const string LogPrefix = "[SAVE][VAL]";
        const string ManifestFileName = "Profiles.save";
        const string DefaultProfileFolder = "DefaultProfile";

        /// <summary>
        /// Public entry point; an I/O or manifest parse failure anywhere below ends the run with a
        /// log entry instead of reaching the caller.
        /// </summary>
        public void ValidateCloudSaves()
        {
            try
            {
                ExecuteValidation();
            }
            catch (System.Exception ex)
            {
                Log.Error($"{LogPrefix} Failed to validate cloud saves: {ex.Message}");
                Log.Exception(ex);
            }
        }

        private void ExecuteValidation()
        {
            if (!Build.HasBackupsFolder())
            {
                Log.Info($"{LogPrefix} Skiping validation. No backups for {Build.platform}");
                return;
            }

            // A backups folder with no manifest, in neither its root nor DefaultProfile, counts as
            // no backups, so the main data seeds it.
            if (!BackupsExist())
            {
                Log.Info($"{LogPrefix} Skiping validation. No backups folder.");
                CopyMainToBackups();
                return;
            }

            if (!ShouldUseBackups())
            {
                Log.Info($"{LogPrefix} Skiping validation. Backups are older.");
                CopyMainToBackups();
                return;
            }

            CopyBackupsToMain();
        }

        private bool BackupsExist()
        {
            return BackupsFolderExist() && BackupManifestExist();
        }

        private bool BackupsFolderExist()
        {
            return Directory.Exists(ProfilesService.GetBackupsPath());
        }

        private bool BackupManifestExist()
        {
            return File.Exists(Path.Combine(ProfilesService.GetBackupsPath(), ManifestFileName))
                || File.Exists(Path.Combine(ProfilesService.GetBackupsPath(), DefaultProfileFolder, ManifestFileName));
        }

        private bool ShouldUseBackups()
        {
            // The comparison is strict, so equal timestamps keep main as the source; this includes
            // both being 0 when neither side has a manifest. Example: backup 500 against main 400
            // copies backups to main, while 400 against 400 copies main to backups.
            return GetManifestTimestampFor(ProfilesService.GetBackupsPath()) > GetManifestTimestampFor(ProfilesService.GetPersistentDataPath());
        }

        /// <summary>
        /// Prefers the manifest in DefaultProfile over one in the folder root, and returns 0 when
        /// neither exists, so a side without a manifest loses to any positive timestamp.
        /// </summary>
        private long GetManifestTimestampFor(string dataPath)
        {
            string path = Path.Combine(dataPath, DefaultProfileFolder, ManifestFileName);

            if (File.Exists(path))
            {
                long timestamp = GetLastManifestTimestamp(path);
                Log.Info($"{LogPrefix} Timestamp for {dataPath} is {timestamp} from DefaultProfile folder.");
                return timestamp;
            }

            path = Path.Combine(dataPath, ManifestFileName);
            if (File.Exists(path))
            {
                long timestamp = GetLastManifestTimestamp(path);
                Log.Info($"{LogPrefix} Timestamp for {dataPath} is {timestamp} from main folder.");
                return timestamp;
            }

            Log.Info($"{LogPrefix} No timestamp for {dataPath}");
            return 0;
        }

        private long GetLastManifestTimestamp(string manifestPath)
        {
            // A null or empty profile list yields 0; otherwise sorting descending and taking the
            // first gives the largest lastPickTime, e.g. picks of 10, 40 and 25 give 40.
            List<ProfileData> profiles = JsonIO.GetFromFile<List<ProfileData>>(manifestPath);

            if (profiles == null || profiles.Count == 0)
            {
                return 0;
            }

            ProfileData lastProfile = profiles.OrderByDescending(m => m.lastPickTime).First();
            return lastProfile.lastPickTime;
        }

        private void CopyBackupsToMain()
        {
            Log.Info($"{LogPrefix} Copy backups to main...");

            // Both directions use the same ignore lists and overwrite existing files, so the
            // destination keeps any extra files the source lacks.
            DirectoryCopyHelper helper = new DirectoryCopyHelper(GetFoldersToIgnore(), GetFilesToIgnore());
            helper.CopyDirectoryRecursive(ProfilesService.GetBackupsPath(), ProfilesService.GetPersistentDataPath(), true);

            Log.Info($"{LogPrefix} Backups to main completed!");
        }

        private void CopyMainToBackups()
        {
            Log.Info($"{LogPrefix} Copy main to backups...");

            DirectoryCopyHelper helper = new DirectoryCopyHelper(GetFoldersToIgnore(), GetFilesToIgnore());
            helper.CopyDirectoryRecursive(ProfilesService.GetPersistentDataPath(), ProfilesService.GetBackupsPath(), true);

            Log.Info($"{LogPrefix} Main to backups completed!");
        }

        private string[] GetFilesToIgnore()
        {
            return new string[] { "Player.log" };
        }

        private string[] GetFoldersToIgnore()
        {
            return new string[] { "Unity" };
        }
    }
}
