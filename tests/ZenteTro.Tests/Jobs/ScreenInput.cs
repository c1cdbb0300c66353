using System;
using System.Collections.Generic;
using System.Linq;
using ZenteTro.Storage.Models;
using ZenteTro.Tests.Android;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// A user at the launcher's screen: reads the screen printed last and types the commands for the
    /// elements shown there, found by their text.
    /// </summary>
    internal static class ScreenInput
    {
        public const string LOCAL_CLOUD = "http://localhost";

        /// <summary>
        /// The last screen printed: its "== title ==" line and its numbered elements.
        /// </summary>
        public static List<string> Screen(this AndroidRun run)
        {
            List<string> lines = run.Output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            int title = lines.FindLastIndex(l => l.StartsWith("== ", StringComparison.Ordinal));
            return title < 0 ? new List<string>() : lines.Skip(title).TakeWhile((l, i) => i == 0 || l.StartsWith("[", StringComparison.Ordinal)).ToList();
        }

        public static void WaitForScreen(this AndroidRun run, params string[] texts)
        {
            run.Wait(() => texts.All(t => run.Screen().Any(l => l.Contains(t))), string.Join(" and ", texts) + " on the screen");
        }

        /// <summary>
        /// Types "tap N", "type N text" or "pick N value" for the element shown with the text (the
        /// one after skip others with it), once it is on the screen.
        /// </summary>
        public static void Do(this AndroidRun run, string command, string element, string value = null, int skip = 0)
        {
            string line = null;
            run.Wait(() => (line = run.Screen().Where(l => l.Contains(element)).ElementAtOrDefault(skip)) != null, element + " on the screen");
            run.Send($"{command} {line.Substring(1, line.IndexOf(']') - 1)} {value}".TrimEnd());
        }

        /// <summary>
        /// A first start: the login opens the connection settings by itself, where the user enters
        /// the cloud stand-in's address as a custom one and goes back to the login.
        /// </summary>
        public static AndroidRun StartWithConnection()
        {
            AndroidRun run = AndroidRun.Start();
            try
            {
                run.Do("pick", "picker:", AppResources.Con_Custom);
                run.WaitForScreen("picker: " + AppResources.Con_Custom);
                run.Do("type", "entry:", LOCAL_CLOUD);
                run.Do("tap", "tap: <");
                run.WaitForScreen("== LoginPage ==");
                return run;
            }
            catch (Exception)
            {
                run.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Types the username and then the password, whose enter starts the login.
        /// </summary>
        public static void LogIn(this AndroidRun run, string username, string password)
        {
            run.Do("type", "entry:", username);
            run.WaitForScreen("entry: " + username);
            run.Do("type", "entry:", password, 1);
        }

        /// <summary>
        /// Takes the app's stored settings and connection away, as a new install has none: the
        /// database is one per process and keeps the rows of earlier starts.
        /// </summary>
        public static void ClearStorage()
        {
            if (ZenteTro.App.Database == null)
            {
                return;
            }

            foreach (AppSettingId id in Enum.GetValues(typeof(AppSettingId)))
            {
                AppSetting setting = ZenteTro.App.Database.AppSettings.GetByPk(id.ToString());
                if (setting != null)
                {
                    ZenteTro.App.Database.AppSettings.Delete(setting);
                }
            }

            foreach (AppConnectionId id in Enum.GetValues(typeof(AppConnectionId)))
            {
                AppConnection connection = ZenteTro.App.Database.AppConnections.GetByPk(id.ToString());
                if (connection != null)
                {
                    ZenteTro.App.Database.AppConnections.Delete(connection);
                }
            }
        }
    }
}
