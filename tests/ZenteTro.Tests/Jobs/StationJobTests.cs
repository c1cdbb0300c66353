using System;
using System.Collections.Generic;
using CloudServer;
using Xunit;
using ZenteTro.Services.SocketConnection;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The station page, from the program's start and through the launcher's screen, against the
    /// cloud stand-in: its panel and keys, back to the list, logout; then the rule that a key
    /// pressed while the link is down reaches the panel once the link is back.
    /// </summary>
    public class StationJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        private const string STATION_ROW = "| Buerohaus Mitte |";

        private readonly CloudHost _cloud;

        public StationJobTests(CloudServerFixture cloud)
        {
            _cloud = cloud.Host;
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void StationFromTheListShowsItsPanelTakesAKeyAndBackShowsTheFullList()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                run.WaitForScreen("Anlage unscharf");
                PressKey(run, "] Ein1", -1);
                run.WaitForScreen("Anlage scharf");

                run.Send("back");

                run.WaitForScreen("== StationListPage", "22 stations");
            }
        }

        [Fact]
        public void LogoutFromTheStationPageEndsOnTheLoginAndTheLoginAfterBackLogsIn()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                run.Do("tap", "toolbar: Settings");
                run.Do("tap", "blue_logout.png");
                run.WaitForScreen("== LoginPage ==", "entry: demo");

                run.Send("back");
                run.WaitForScreen("== LoginPage ==", $"entry: ({AppResources.MainView_Login_Username_Placeholder})");
                run.LogIn("demo", "demo1234");

                run.WaitForScreen("== StationListPage", STATION_ROW);
            }
        }

        [Fact]
        public void KeyPressedWhileTheLinkIsDownReachesThePanelOnceItIsBack()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenStation(run);
                _cloud.StopWebSocket();
                try
                {
                    // Between the attempts to reconnect the screen shows nothing of it.
                    run.Wait(() => ZenteTro.App.WsClient.ConnectionState == EConnectionState.WaitingToReconnect, "the link lost");
                    PressKey(run, "image: button7.png", 1);
                }
                finally
                {
                    _cloud.StartWebSocket();
                }

                run.WaitForScreen("Eingabe: 7");
            }
        }

        /// <summary>
        /// Logs in, opens the station from the list, waits for its display lines and shows the
        /// keypad card.
        /// </summary>
        private static void OpenStation(AndroidRun run)
        {
            run.LogIn("demo", "demo1234");
            run.Do("tap", STATION_ROW);
            run.WaitForScreen("== StationViewPage", "1001 Buerohaus Mitte", "Eingabe:");
            run.Do("type", "card ", "4");
        }

        /// <summary>
        /// Taps a keypad key: its button is drawn beside its face (the given line, by offset).
        /// </summary>
        private static void PressKey(AndroidRun run, string face, int offset)
        {
            List<string> screen = null;
            int at = -1;
            run.Wait(() => (at = (screen = run.Screen()).FindIndex(l => l.EndsWith(face, StringComparison.Ordinal))) >= 0, face + " on the screen");
            string line = screen[at + offset];
            run.Send("tap " + line.Substring(1, line.IndexOf(']') - 1));
        }
    }
}
