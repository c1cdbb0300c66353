using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZenteTro.Storage.Models;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The station page's settings drawer, each job from the program's start against the cloud
    /// stand-in: devices, device information, notification settings and sounds, and the seeded sound
    /// names that the station's hotfix converts as the station opens.
    /// </summary>
    public class SettingsJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        private const string STATION = "Buerohaus Mitte";

        public SettingsJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void DevicesListThisDeviceOnceItRegisteredAndDeleteOne()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                Open(run, AppResources.Devices);
                run.WaitForScreen("row: Tablet Kueche", "row: " + Environment.MachineName);

                // Deleting must remove the other device while this device stays listed.
                run.Do("tap", "hold: Delete");

                run.Wait(() => !run.Screen().Any(l => l.Contains("Tablet Kueche")), "the device deleted");
                run.WaitForScreen("row: " + Environment.MachineName);
            }
        }

        [Fact]
        public void DeviceInformationShowsTheDisplayAndThePositionOfTheDevice()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                Open(run, AppResources.DeviceInformation);
                run.WaitForScreen("== SettingsDeviceInformationPage");

                run.Send("gps 48.13712 11.57539");

                // The labels and their values, as the default display (1080x1920@420) gives them.
                Func<string> shown = () => string.Join(" | ", run.Screen().Skip(1).Where(l => !l.Contains("lamp:")).Select(l => l.Substring(l.IndexOf(' ') + 1)));
                // Shown leaves out the first screen line and lamp lines, and cuts each line up to
                // its first space.
                run.Wait(() => shown().Contains("GeoLocation | 48.13712;11.57539"), "the position");
                Assert.Contains($"Name | {Environment.MachineName} |", shown());
                // 1080x1920 at 420 dpi gives a scale of 420 / 160 = 2.625, and the resolution is
                // shown with the longer side first.
                Assert.Contains("Resolution | 1920 x 1080 (1920 x 1080) | DisplayScale | 2.625 | DisplayDpi | 420 x 420", shown());
            }
        }

        [Fact]
        public void NotificationSettingsAreSavedAndReadBackOnReopening()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                Open(run, AppResources.SettingsNotificationPage_Title);
                run.WaitForScreen($"row: {AppResources.Fault} | {AppResources.Off}");
                // Index 1 picks Push_Call in the second picker.
                Saved(run, () => run.Do("pick", "picker:", AppResources.Push_Call, 1));
                run.Do("tap", $"row: {AppResources.Fault} |");
                run.WaitForScreen("== SettingsNotificationEmailPage");
                run.Do("toggle", "switch:");
                run.Do("tap", "button: " + AppResources.AddEmail);
                run.Do("type", "entry:", "ops@example.com");
                Saved(run, () => run.Send("back"));
                run.Send("back");
                Open(run, AppResources.Sound);
                run.Do("tap", $"row: {AppResources.Misc} | {AppResources.SoundNone}");
                Saved(run, () => run.Do("tap", "row: " + AppResources.SoundFoghorn));
                // Choosing a sound also plays it.
                run.WaitForOutput("plays foghornbarge.wav");
                run.Send("back");
                run.Send("back");

                Open(run, AppResources.SettingsNotificationPage_Title);
                run.WaitForScreen($"row: {AppResources.Fault} | {AppResources.On}");
                // The picked value survives reopening: two pickers show Push_Call.
                Assert.Equal(2, run.Screen().Count(l => l.Contains("picker: " + AppResources.Push_Call)));
                run.Do("tap", $"row: {AppResources.Fault} |");
                run.WaitForScreen("== SettingsNotificationEmailPage", "entry: ops@example.com");
                run.Send("back");
                run.Send("back");
                Open(run, AppResources.Sound);
                run.WaitForScreen($"row: {AppResources.Misc} | {AppResources.SoundFoghorn}");
            }
        }

        [Fact]
        public void PushAndEmailSwitchedOnAtOnceAreBothSaved()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                // A station whose settings start all off, which no other test changes.
                run.LogIn("demo", "demo1234");
                run.Do("tap", "| Lagerhalle Nord |");
                run.WaitForScreen("1002 Lagerhalle Nord");
                Open(run, AppResources.SettingsNotificationPage_Title);
                run.WaitForScreen($"row: {AppResources.Fault} | {AppResources.Off}");
                Func<int> saves = () => Regex.Matches(run.Output, "ExecutePostActionAsync Notification/PushSettings took").Count;
                int before = saves();
                // Push notifications and e-mail notifications, toggled before either is saved.
                foreach (string line in run.Screen().Where(l => l.Contains("switch: off")).Where((l, i) => i == 0 || i == 4).ToList())
                {
                    // The text between the leading '[' and ']' is the control's id; toggling both
                    // by id sends the second change before the first one is saved.
                    run.Send("toggle " + line.Substring(1, line.IndexOf(']') - 1));
                }

                // Exactly two more saves, one for each switch; a lost change would stop the count
                // at one.
                run.Wait(() => saves() == before + 2, "both saved");
                run.Send("back");

                Open(run, AppResources.SettingsNotificationPage_Title);
                run.WaitForScreen($"row: {AppResources.Fault} | {AppResources.Off}");
                Assert.Equal(2, run.Screen().Count(l => l.EndsWith("switch: on")));
            }
        }

        [Fact]
        public void SeededDashedSoundNamesShowOnceTheStationWasOpened()
        {
            // The app's database lives as long as the process: a station opened by an earlier test
            // would count as fixed already.
            StationHotfix fixedBefore = ZenteTro.App.Database?.StationHotfixes.GetByPk("a1000000-0000-4000-8000-000000001001");
            // Without its hotfix record the station's sound names are converted again when it
            // opens.
            if (fixedBefore != null)
            {
                ZenteTro.App.Database.StationHotfixes.Delete(fixedBefore);
            }

            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);

                Open(run, AppResources.Sound);

                // The seeded dashed names must show as the converted sound names.
                run.WaitForScreen($"row: {AppResources.Alarm} | {AppResources.SoundAlarm} |", $"row: {AppResources.Fault} | {AppResources.SoundPager} |");
            }
        }

        private static void OpenStation(AndroidRun run)
        {
            run.LogIn("demo", "demo1234");
            run.Do("tap", $"| {STATION} |");
            run.WaitForScreen("1001 " + STATION);
        }

        /// <summary>
        /// Taps the row of the station page's settings drawer, opening the drawer when it is closed.
        /// </summary>
        private static void Open(AndroidRun run, string row)
        {
            run.WaitForScreen("== StationViewPage");
            // The drawer is closed when the row is not on screen, and only then is Settings tapped
            // to open it.
            if (!run.Screen().Any(l => l.Contains($"| {row} |")))
            {
                run.Do("tap", "toolbar: Settings");
            }

            run.Do("tap", $"| {row} |");
        }

        /// <summary>
        /// Makes the change and waits until the notification settings were saved once more.
        /// </summary>
        private static void Saved(AndroidRun run, Action change)
        {
            // The count is taken before the change, so saves already in the output are not
            // mistaken for the new one.
            Func<int> saves = () => Regex.Matches(run.Output, "ExecutePostActionAsync Notification/PushSettings took").Count;
            int before = saves();
            change();
            run.Wait(() => saves() > before, "the settings saved");
        }
    }
}
