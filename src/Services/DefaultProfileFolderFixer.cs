/*
 * Moves every .save file from the root of the persistent data folder into the default profile
 * folder. The default folder's existence serves as the done marker: once it exists, Fix does
 * nothing. The folder is created before the files move, because each move needs it as the target.
 * Files in subfolders are not searched.
 */
using System.IO;

namespace Rendania.Services
{
    /// <summary>
    /// Relocate all existing saves to the default save subfolder
    /// </summary>
    public class DefaultProfileFolderFixer : Serviceable
    {
        const string savesExtension = ".save";

        public void Fix()
        {
            if (Directory.Exists(ProfilesService.GetDefaultFolderPath()))
                return;

            Log.Info($"[SAVE] Performing saves migration TO default folder.");

            CreateDefaultDirectory();
            MoveSaveFiles();

            Log.Info($"[SAVE] Saves migration TO default folder completed.");
        }

        void CreateDefaultDirectory()
        {
            Directory.CreateDirectory(ProfilesService.GetDefaultFolderPath());
        }

        void MoveSaveFiles()
        {
            foreach (string filePath in Directory.GetFiles(ProfilesService.GetPersistentDataPath(), $"*{savesExtension}"))
            {
                MoveFile(new FileInfo(filePath));
            }
        }

        void MoveFile(FileInfo file)
        {
            Log.Info($"[SAVE] Moving {file.FullName} to {GetDestinationFor(file)}");

            // FileInfo.MoveTo throws when a file of that name already exists in the default
            // folder.
            file.MoveTo(GetDestinationFor(file));
        }

        string GetDestinationFor(FileInfo file)
        {
            return Path.Combine(ProfilesService.GetDefaultFolderPath(), file.Name);
        }
    }
}
