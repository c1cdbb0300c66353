/*
 * Tests the station panel against the shared local cloud server. Each test gets a logged-in run
 * with the station page open from OpenStation and owns that run through its using block. Tests
 * check the panel's language, an alarm raised and reset through commands sent to the shared host,
 * and the location page's map image. Storage is cleared before and after each test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CloudServer;
using Xunit;
using ZenteTro.I18n;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The station's panel from the program's start and through the launcher's screen, against the
    /// cloud stand-in and the events typed on its input: the panel's language, an alarm with its
    /// intervention timer and its reset, the station's map.
    /// </summary>
    public class PanelJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        private const string STATION = "Buerohaus Mitte";

        private readonly CloudHost _cloud;

        /// <summary>
        /// The fixture's host is shared by all tests of the class and is used here to send
        /// commands.
        /// </summary>
        public PanelJobTests(CloudServerFixture fixture)
        {
            _cloud = fixture.Host;
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void PanelLanguageSwitchesThePanelTexts()
        {
            using (AndroidRun run = OpenStation("Objekt 1007"))
            {
                // The expected line is the BetriebSum1 text taken from the resources in the "sv"
                // culture.
                run.WaitForScreen("] " + ControlPanelResources.ResourceManager.GetString(nameof(ControlPanelResources.BetriebSum1), new CultureInfo("sv")));
            }
        }

        [Fact]
        public void AlarmShowsTheAlarmStateAndTimerUntilReset()
        {
            // This matches a line ending in a timer under four minutes, for example "] 00:02:15";
            // "] 00:04:00" does not match.
            var timer = new Regex(@"\] 00:0[0-3]:\d\d$");
            using (AndroidRun run = OpenStation(STATION))
            {
                run.Do("tap", "toolbar: Menu");
                run.WaitForScreen("] " + ControlPanelResources.BetriebSum1, "Anlage unscharf");

                // The command raises an alarm on station 1001 in the server.
                _cloud.Command("alarm 1001");

                run.WaitForScreen("] " + ControlPanelResources.BRAND1, "Brandalarm");
                run.Wait(() => run.Screen().Any(timer.IsMatch), "the intervention timer");

                _cloud.Command("reset 1001");

                run.WaitForScreen("Anlage unscharf");
                // Both the timer and the fire-alarm line must be gone after the reset.
                run.Wait(() => !run.Screen().Any(l => timer.IsMatch(l) || l.EndsWith("] " + ControlPanelResources.BRAND1, StringComparison.Ordinal)), "the alarm cleared");
            }
        }

        [Fact]
        public void LocationPageLoadsTheStationsMap()
        {
            using (AndroidRun run = OpenStation(STATION))
            {
                run.Do("tap", "toolbar: Menu");
                run.Do("tap", "blue_map_marker.png");

                // The map arrives as a 320x240 PNG image.
                run.WaitForScreen("== LocationPage", "image: PNG 320x240");
            }
        }

        private static AndroidRun OpenStation(string name)
        {
            AndroidRun run = ScreenInput.StartWithConnection();
            // If the login or the wait fails, the run is disposed before the exception is
            // rethrown; on success, the caller owns the run.
            try
            {
                run.LogIn("demo", "demo1234");
                run.Do("tap", name);
                run.WaitForScreen("== StationViewPage", "Eingabe:");
                return run;
            }
            catch (Exception)
            {
                run.Dispose();
                throw;
            }
        }
    }
}
