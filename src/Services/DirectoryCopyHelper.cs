/*
 * Copies a folder tree file by file, skipping files and folders whose exact names appear in the
 * ignore lists at any depth. Failures are handled per item. A destination folder that cannot be
 * created is logged and its whole subtree skipped. A file that fails to copy is logged while the
 * others continue. A missing source folder throws.
 */
using System.IO;
using System.Linq;

namespace Rendania.Services
{
    public class DirectoryCopyHelper
    {
        readonly string[] directoriesToIgnore;
        readonly string[] filesToIgnore;

        public DirectoryCopyHelper(string[] directoriesToIgnore, string[] filesToIgnore)
        {
            this.directoriesToIgnore = directoriesToIgnore;
            this.filesToIgnore = filesToIgnore;
        }

        /// <summary>
        /// force is passed to FileInfo.CopyTo as the overwrite flag; with false, an existing target
        /// file fails and is only logged.
        /// </summary>
        public void CopyDirectoryRecursive(string sourceDir, string destinationDir, bool force)
        {
            var dir = new DirectoryInfo(sourceDir);

            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory not found: " + dir.FullName);

            // Subfolders are listed before the destination is created, so copying into a folder
            // inside the source does not recurse into the folder created by this call.
            DirectoryInfo[] subDirs = dir.GetDirectories();

            try
            {
                Directory.CreateDirectory(destinationDir);
                Log.Info("[SAVE][COPY] Directory created: " + destinationDir);
            }
            catch (System.Exception ex)
            {
                Log.Error($"[SAVE][COPY] Failed to create directory at {destinationDir}: {ex.Message}");
                Log.Exception(ex);
                return;
            }

            // Files at this level are copied before any subfolder is entered.
            foreach (FileInfo file in dir.GetFiles())
            {
                if (ShouldIgnore(file))
                    continue;

                string targetFilePath = Path.Combine(destinationDir, file.Name);
                CopyFile(file, targetFilePath, force);
            }

            foreach (DirectoryInfo subDir in subDirs)
            {
                if (ShouldIgnore(subDir))
                    continue;

                string newDestinationDir = Path.Combine(destinationDir, subDir.Name);
                CopyDirectoryRecursive(subDir.FullName, newDestinationDir, force);
            }
        }

        bool ShouldIgnore(FileInfo file)
        {
            // Contains uses default string equality, so the match is exact and case-sensitive.
            return filesToIgnore.Contains(file.Name);
        }

        bool ShouldIgnore(DirectoryInfo subDir)
        {
            return directoriesToIgnore.Contains(subDir.Name);
        }

        void CopyFile(FileInfo file, string targetFilePath, bool force)
        {
            try
            {
                file.CopyTo(targetFilePath, force);
                Log.Info("[SAVE][COPY] Copy created: " + targetFilePath);
            }
            catch (System.Exception ex)
            {
                Log.Error($"[SAVE][COPY] Failed to copy file to {targetFilePath}: {ex.Message}");
                Log.Exception(ex);
            }
        }
    }
}
