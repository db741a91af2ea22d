/*
 * Builds the application's settings from key lookups on a Config, filling in defaults for missing
 * or unreadable values. The logs path falls back to the temp directory and has %NAME% environment
 * variables replaced. The experts path falls back to the library directory and is made absolute,
 * with relative values taken from the config file's folder. Both flags are read as booleans.
 * SharedSettings builds one instance lazily on first use. It looks for bravatro.config from the
 * folder of the running assembly and uses default settings if the file is not found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace BravaTro {
    /// <summary>
    /// The settings are loaded from bravatro.config.
    /// <para /> See <see cref="Config.FindFilePath"/>.
    /// </summary>
    [Serializable]
    public class ConfigSettings {

        public string LogsDirPath { get; private set; }
        public string ExpertsDirPath { get; private set; }
        public string LibraryDirPath { get; private set; }

        public bool AllowBuildWithoutRestart { get; private set; }
        public bool AllowDebugging { get; private set; }

        /// <summary>
        /// Uses a Config made with its parameterless constructor, so every value comes from the
        /// defaults below unless that Config supplies them.
        /// </summary>
        public ConfigSettings(string libraryDirPath) {
            InitWithConfig(new Config(), libraryDirPath);
        }

        public ConfigSettings(Config config, string libraryDirPath) {
            if (config == null) {
                throw new ArgumentNullException("config");
            }
            InitWithConfig(config, libraryDirPath);
        }

        private void InitWithConfig(Config config, string libraryDirPath) {
            LogsDirPath = CreateLogsDirPath(config);
            ExpertsDirPath = CreateExpertsDirPath(config, libraryDirPath);
            LibraryDirPath = libraryDirPath;
            AllowBuildWithoutRestart = ReadAllowBuildWithoutRestart(config);
            AllowDebugging = ReadAllowDebugging(config);
        }

        /// <summary>
        /// Substitutes environment variables enclosed in %% marks in the specified <paramref name="value"/> string.
        /// <para/>
        /// E.g. <code>"%TEMP%\mq4"</code> => <code>"C:\Users\xxx\AppData\Local\Temp\mq4"</code>.
        /// </summary>
        private static string SubstituteVariables(string value) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            // Only names made of word characters are matched. Unknown variables become an empty
            // string: "%NOPE%\x" becomes "\x".
            Regex re = new Regex("%([\\w]+)%");
            var result = re.Replace(value, match => Environment.GetEnvironmentVariable(match.Groups[1].Value) ?? "");
            return result;
        }

        private static string CreateLogsDirPath(Config config) {
            string logsDir = config.Get("LogsDirPath");
            // A missing or empty value gives Path.GetTempPath(). Only a configured value goes
            // through variable substitution; the experts path never does.
            return String.IsNullOrEmpty(logsDir) ? Path.GetTempPath() : SubstituteVariables(logsDir);
        }

        private static string CreateExpertsDirPath(Config config, string libraryDirPath) {
            string value = config.Get("ExpertsDirPath");
            if (string.IsNullOrEmpty(value)) {
                value = libraryDirPath;
            }
            // A relative value is joined to the config file's folder only if that file exists. For
            // example, "experts" with a config at dir\bravatro.config becomes dir\experts.
            // Otherwise GetFullPath below resolves it against the current working directory.
            if (!Path.IsPathRooted(value) && File.Exists(config.FilePath)) {
                string dir = Path.GetDirectoryName(config.FilePath);
                if (dir != null) {
                    value = Path.Combine(dir, value);
                }
            }
            var result = Path.GetFullPath(value);
            return result;
        }

        /// <summary>
        /// Reads boolean flag from the specified configuration file.
        /// </summary>
        /// <param name="config">Configuration file.</param>
        /// <param name="name">Item name.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>Value of the item with name <paramref name="name"/></returns>
        private static bool ReadBoolSetting(Config config, string name, bool defaultValue) {
            var value = config.Get(name);
            if (string.IsNullOrEmpty(value)) {
                return defaultValue;
            }
            bool result;
            // bool.TryParse accepts only "true" or "false", ignoring case and surrounding white
            // space. A value such as "yes" or "1" falls back to the default.
            if (!bool.TryParse(value, out result)) {
                return defaultValue;
            }
            return result;
        }

        private static bool ReadAllowBuildWithoutRestart(Config config) {
            return ReadBoolSetting(config, "AllowBuildWithoutRestart", false);
        }

        private static bool ReadAllowDebugging(Config config) {
            // Debugging is allowed unless it is turned off, while building without a restart is
            // off unless it is turned on.
            return ReadBoolSetting(config, "AllowDebugging", true);
        }

        /// <summary>
        /// Lazy in its default mode runs CreateSharedSettings once, on the first read of
        /// SharedSettings, and gives every thread the same instance.
        /// </summary>
        private static readonly Lazy<ConfigSettings> _sharedSettings = new Lazy<ConfigSettings>(CreateSharedSettings);

        /// <summary>
        /// Looks for the configuration file <code>bravatro.config</code> in possible locations and reads it.
        /// <para />
        /// See <see cref="Config.FindFilePath"/>.
        /// If the configuration file is not found, default settings are used.
        /// </summary>
        private static ConfigSettings CreateSharedSettings() {
            // Determine location of currently executing assembly
            var uri = new Uri(typeof (ConfigSettings).Assembly.CodeBase);
            // CodeBase is a URI, so LocalPath turns it into a file path before the directory is
            // taken.
            string assemblyDir = Path.GetDirectoryName(uri.LocalPath);
            string libraryDirPath = assemblyDir;
            // Load bravatro settings
            string configFilePath = Config.FindFilePath(libraryDirPath);
            // FindFilePath returns null when no config file is found, which picks the
            // default-settings branch below.
            if (configFilePath != null) {
                Trace.WriteLine(string.Format("bravatro.config is found at path {0}", configFilePath));
            } else {
                Trace.WriteLine("bravatro.config is not found, using default settings");
            }
            var settings = (configFilePath != null)
                ? new ConfigSettings(new Config(configFilePath), libraryDirPath)
                : new ConfigSettings(libraryDirPath);
            return settings;
        }

        private IDictionary<string, object> ToDictionary() {
            return new Dictionary<string, object> {
                {"ExpertsDirPath", ExpertsDirPath},
                {"LogsDirPath", LogsDirPath},
                {"AllowBuildWithoutRestart", AllowBuildWithoutRestart},
                {"AllowDebugging", AllowDebugging}
            };
        }

        /// <summary>
        /// Writes the settings as "Key = Value" lines, one per setting, in the order of
        /// ToDictionary. LibraryDirPath is not included.
        /// </summary>
        public override string ToString() {
            var dict = ToDictionary();
            var result = new StringBuilder();
            foreach (var item in dict) {
                result.AppendFormat("{0} = {1}\n", item.Key, item.Value);
            }
            return result.ToString();
        }
       
        public static ConfigSettings SharedSettings {
            get { return _sharedSettings.Value; }
        }
    }
}
