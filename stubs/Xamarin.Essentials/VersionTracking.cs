// Stand-in for Xamarin.Essentials' VersionTracking. The versions of the app launched so far are
// kept in VersionTracking.txt, one a line, in the app's data folder: the environment variable
// ZENTETRO_DATA, which the launcher sets, or else ZenteTro under the user's local application
// data. The app's version is that of the program that was started (its entry assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private const string FileName = "VersionTracking.txt";

        private static readonly object _lock = new object();
        private static string _folder;
        private static List<string> _versions;
        private static bool _isFirstLaunchForCurrentVersion;

        private static string CurrentVersion
        {
            get { return Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? string.Empty; }
        }

        /// <summary>
        /// Records this launch of the current version.
        /// </summary>
        public static void Track()
        {
            lock (_lock)
            {
                Load();
                if (!_versions.Contains(CurrentVersion))
                {
                    _versions.Add(CurrentVersion);
                    Directory.CreateDirectory(_folder);
                    File.WriteAllLines(Path.Combine(_folder, FileName), _versions);
                }
            }
        }

        /// <summary>
        /// True when the given version is the current one and no earlier launch tracked it.
        /// </summary>
        public static bool IsFirstLaunchForVersion(string version)
        {
            lock (_lock)
            {
                Load();
                return version == CurrentVersion && _isFirstLaunchForCurrentVersion;
            }
        }

        /// <summary>
        /// Reads the versions of the earlier launches at the first call of this launch, and again
        /// when the data folder has changed since.
        /// </summary>
        private static void Load()
        {
            var folder = Environment.GetEnvironmentVariable("ZENTETRO_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenteTro");
            }

            if (folder == _folder)
            {
                return;
            }

            var file = Path.Combine(folder, FileName);
            _folder = folder;
            _versions = File.Exists(file) ? File.ReadAllLines(file).Where(v => v.Length > 0).ToList() : new List<string>();
            _isFirstLaunchForCurrentVersion = !_versions.Contains(CurrentVersion);
        }
    }
}
