// Settings of the Android stand-in (this machine's "device"), read from environment variables:
//   ZENTETRO_DATA      the app's data folder (shared_prefs/, files/); default ~/.local/share/ZenteTro
//   ZENTETRO_SDK_INT   Build.VERSION.SdkInt; default 33
//   ZENTETRO_DISPLAY   the display, WIDTHxHEIGHT@DPI in pixels; default 1080x1920@420
// The push token (ZENTETRO_PUSH_TOKEN) is read by the Firebase stand-in.
using System;
using System.IO;

namespace Android
{
    internal static class HostSettings
    {
        private static string s_dataDir;

        /// <summary>
        /// The app's data folder, fixed when the app's process starts (see StartProcess).
        /// </summary>
        internal static string DataDir
        {
            get
            {
                if (s_dataDir == null)
                {
                    StartProcess();
                }

                return s_dataDir;
            }
        }

        /// <summary>
        /// The display: width and height in pixels and its dots per inch.
        /// </summary>
        internal static (int Width, int Height, float Dpi) Display
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("ZENTETRO_DISPLAY");
                string[] parts = (string.IsNullOrEmpty(value) ? "1080x1920@420" : value).Split('x', '@');
                return (int.Parse(parts[0]), int.Parse(parts[1]), float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        internal static int SdkInt
        {
            get
            {
                string value = Environment.GetEnvironmentVariable("ZENTETRO_SDK_INT");
                return string.IsNullOrEmpty(value) ? 33 : int.Parse(value);
            }
        }

        /// <summary>
        /// A new app process: takes the data folder from the setting (and pins it there for the other
        /// stand-ins) and, as Android's Personal folder is the app's files folder, points
        /// XDG_DOCUMENTS_DIR (where .NET's SpecialFolder.Personal is on Linux) there.
        /// </summary>
        internal static void StartProcess()
        {
            string dataDir = Environment.GetEnvironmentVariable("ZENTETRO_DATA");
            if (string.IsNullOrEmpty(dataDir))
            {
                dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenteTro");
            }

            s_dataDir = Path.GetFullPath(dataDir);
            Environment.SetEnvironmentVariable("ZENTETRO_DATA", s_dataDir);
            string filesDir = Path.Combine(s_dataDir, "files");
            Directory.CreateDirectory(filesDir);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", filesDir);
        }
    }
}
