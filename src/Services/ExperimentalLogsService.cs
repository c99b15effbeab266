/*
 * Mirrors every Unity log message into Player.log in the default profile folder. This runs only in
 * experimental builds that share the regular app and run outside the editor. At loading, any old
 * Player-prev.log is deleted and Player.log is renamed to replace it, so each session starts a
 * fresh file. Only after that are the path set and the log callback attached.
 */
using Cysharp.Threading.Tasks;
using System.IO;
using UnityEngine;

namespace Rendania.Services
{
    public class ExperimentalLogsService : Service, IExperimentalLogsService
    {
        const string LogFile = "Player.log";
        const string PrevLogFile = "Player-prev.log";

        string path;

        protected override UniTask OnLoading()
        {
            if (!Build.isExperimental || Build.HasSeparateExperimentalApp() || Application.isEditor)
                return base.OnLoading();

            CreatePrev();
            PreparePath();
            Subsribe();

            return base.OnLoading();
        }

        void CreatePrev()
        {
            if (File.Exists(GetPrevLogPath()))
                File.Delete(GetPrevLogPath());

            if (File.Exists(GetLogPath()))
                File.Move(GetLogPath(), GetPrevLogPath());
        }

        void PreparePath()
        {
            path = GetLogPath();
        }

        void Subsribe()
        {
            Application.logMessageReceived += Log;
        }

        /// <summary>
        /// Writes only the message text and drops the stack trace and type; each call opens,
        /// appends one line and closes the file, and write errors are ignored.
        /// </summary>
        public void Log(string logString, string stackTrace, LogType type)
        {
            try
            {
                File.AppendAllText(path, logString + System.Environment.NewLine);
            }
            catch
            {
            }
        }

        string GetLogPath()
        {
            return System.IO.Path.Combine(ProfilesService.GetDefaultFolderPath(), LogFile);
        }

        string GetPrevLogPath()
        {
            return System.IO.Path.Combine(ProfilesService.GetDefaultFolderPath(), PrevLogFile);
        }
    }
}
