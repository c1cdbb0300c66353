/*
 * Tests the hints page and the hint settings against the shared local cloud server. One test opens
 * the hints from the menu, checks the list and the first hint's text, then selects another hint
 * and checks that its text replaces the first. The other test turns the switch off, types an
 * address and leaves the page. A second start, without clearing storage, must then show the same
 * values. Storage is cleared before and after each test.
 */
using System;
using Xunit;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The cloud's hints and the hint settings, from the program's start against the cloud
    /// stand-in.
    /// </summary>
    public class HintsJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        public HintsJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void HintsListTheCloudsMessagesAndShowTheSelectedOnesText()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("Objekt 1023");
                run.Do("tap", "toolbar: Menu");
                run.Do("tap", "| Hints |");
                // On opening, the page shows the first hint's text along with its row.
                run.WaitForScreen("== HintsPage", "row: image: blue_information_outline.png | Wartungsfenster", "Am Sonntag von 02:00 bis 04:00");

                run.Do("tap", "| Neue Funktionen");

                run.WaitForScreen("Benachrichtigungen lassen sich jetzt je Station einstellen.");
                // The earlier hint's text must be gone, so only the selected hint is shown.
                Assert.DoesNotContain(run.Screen(), l => l.Contains("Am Sonntag"));
            }
        }

        [Fact]
        public void HintSettingsAreSavedAndReadBackAfterANewStart()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                OpenHintSettings(run);
                // The switch is on before any change.
                run.WaitForScreen("switch: on");

                run.Do("toggle", "switch:");
                run.Do("type", "entry:", "hinweise@example.com");
                run.WaitForScreen("switch: off", "entry: hinweise@example.com");
                run.Send("back");
                // Leaving the page saves the settings, after the switch's own save.
                run.Wait(() => run.Output.Split("Notification/PushSettings took").Length == 3, "the settings saved twice");
            }

            // Storage is not cleared between the two starts, so this start still has the saved
            // connection and needs no new one.
            using (AndroidRun run = AndroidRun.Start())
            {
                run.LogIn("demo", "demo1234");
                OpenHintSettings(run);

                // Both changes must show again after the new start.
                run.WaitForScreen("switch: off", "entry: hinweise@example.com");
            }
        }

        /// <summary>
        /// The hint settings are those of the first station in the list.
        /// </summary>
        private static void OpenHintSettings(AndroidRun run)
        {
            // Waiting for the list entry makes sure the station list has loaded before the
            // settings are opened.
            run.WaitForScreen("Objekt 1023");
            run.Do("tap", "toolbar: Settings");
            run.Do("tap", "REDEXPERT Hints");
            run.WaitForScreen("== SettingsHintPage");
        }
    }
}
