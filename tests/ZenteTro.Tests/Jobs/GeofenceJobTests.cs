using System;
using System.Threading;
using CloudServer;
using Xunit;
using ZenteTro.Tests.Android;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The device position against a station's area on the station page, from the program's start
    /// against the cloud stand-in: the marker in the toolbar and the permission key (30), which a
    /// station with the geo check lets through only inside its area. The panels show the last key
    /// pressed, so each test has a cloud of its own.
    /// </summary>
    public class GeofenceJobTests : IDisposable
    {
        // Inside the area of Buerohaus Mitte (which has the geo check), and outside of every area.
        private const string INSIDE = "gps 48.210 16.370";
        private const string OUTSIDE = "gps 48.300 16.370";

        private readonly CloudHost _cloud;

        public GeofenceJobTests()
        {
            ScreenInput.ClearStorage();
            _cloud = CloudHost.Start();
        }

        public void Dispose()
        {
            _cloud.Stop();
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void InsideTheAreaTheMarkerIsOnAndThePermissionKeyGoesThrough()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenBuerohausMitte(run);
                run.Send(INSIDE);
                run.WaitForScreen("toolbar: Geolocation white_map_marker.png");

                PressPermissionKey(run);

                run.WaitForScreen("Taste 30");
            }
        }

        [Fact]
        public void OutsideTheKeyIsDroppedOnlyWhereTheStationChecksTheArea()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenBuerohausMitte(run);
                run.Send(OUTSIDE);
                run.WaitForScreen("toolbar: Geolocation white_map_marker_off.png");
                PressPermissionKey(run);
                // Time for a key that went through to show, before the next key.
                Thread.Sleep(1000);
                run.Do("tap", "] button", null, 1);
                run.WaitForScreen("Taste 31");
                Assert.DoesNotContain("Taste 30", run.Output);

                run.Do("tap", "toolbar: Menu");
                run.Do("tap", "Back to station selection");
                run.Do("tap", "Lagerhalle Nord");
                run.WaitForScreen("1002 Lagerhalle Nord", "toolbar: Geolocation white_map_marker_off.png");

                PressPermissionKey(run);

                run.WaitForScreen("Taste 30");
            }
        }

        private static void OpenBuerohausMitte(AndroidRun run)
        {
            run.LogIn("demo", "demo1234");
            run.Do("tap", "Buerohaus Mitte");
            run.WaitForScreen("== StationViewPage", "Anlage unscharf");
        }

        /// <summary>
        /// Turns to the card of the buttons; the permission key is its first.
        /// </summary>
        private static void PressPermissionKey(AndroidRun run)
        {
            run.Do("pick", "card ", "3");
            run.WaitForScreen("card 3 of 4", "Berechtigung1");
            run.Do("tap", "] button");
        }
    }
}
