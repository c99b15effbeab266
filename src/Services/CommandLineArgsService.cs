/*
 * Reads the process command-line arguments once at construction, logs them, and answers lookups by
 * a substring match against each argument.
 */
using System;
using UnityEngine;

namespace Rendania.Services
{
    public class CommandLineArgsService : Service, ICommandLineArgsService
    {
        readonly string[] args;

        public CommandLineArgsService()
        {
            this.args = Environment.GetCommandLineArgs();
            LogArguments();
        }

        void LogArguments()
        {
            try
            {
                Debug.Log(string.Format("[ARG] Command Line Args: {0}", string.Join(", ", this.args)));
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Returns the first argument that contains the key anywhere, not only in the form "-key=",
        /// so a key that is part of another argument also matches it; returns null when none
        /// matches.
        /// </summary>
        public string GetArg(string key)
        {
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i].Contains(key))
                {
                    var value = Parse(args[i], key);
                    Debug.Log("[ARG] Return arg [" + key + "]:[" + value + "]");
                    return value;
                }
            }

            return null;
        }

        string Parse(string value, string key)
        {
            // For "-lang=en" and key "lang" this gives "en"; a bare flag such as "-lang" comes
            // back unchanged.
            return value.Replace($"-{key}=", "");
        }
        
        /// <summary>
        /// Uses the same substring rule as GetArg, but without parsing or logging.
        /// </summary>
        public bool HasKey(string key)
        {
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i].Contains(key))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
