/*
 * Tests connection setup, login by password, gesture and fingerprint, logout, a refused login, a
 * redirect answer and stored logins, each from an app start driven through ScreenInput. Several
 * tests start the app twice in a row. The first run leaves connection and login rows in the
 * process-wide database, and the second run depends on them. Connection and Setting read those
 * rows directly for the asserts. AppCheckJobTests runs its own cloud server on a changed data file
 * and switches the UI culture to German for the deprecation page.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CloudServer;
using Xunit;
using ZenteTro.Storage.Models;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The first jobs, each from the program's start (launcher, MainActivity, App) and through the
    /// launcher's screen, against the cloud stand-in: connection settings, login with password,
    /// gesture and fingerprint, logout; then the login rules that they rest on.
    /// </summary>
    public class LoginJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        private const string STATION = "Buerohaus Mitte";

        public LoginJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void FirstStartAsksForTheConnectionThatTheApiClientThenUses()
        {
            using (AndroidRun run = AndroidRun.Start())
            {
                // With storage cleared, the first start opens the connection settings instead of
                // the login.
                run.WaitForScreen("== SettingsConnectionPage ==", AppResources.CloudProviderChangedChooseConnection);
                run.Do("pick", "picker:", AppResources.Con_Custom);
                run.Do("type", "entry:", "localhost");
                run.Do("tap", "tap: <");
                // A bare host name without a scheme is refused with the missing-connection
                // message, and the page stays open.
                run.WaitForScreen(AppResources.MissingCon);
                run.Do("type", "entry:", ScreenInput.LOCAL_CLOUD);
                run.WaitForScreen("entry: " + ScreenInput.LOCAL_CLOUD);
                run.Do("tap", "tap: <");
                run.WaitForScreen("== LoginPage ==");
                Assert.Equal(ScreenInput.LOCAL_CLOUD, Connection());
                // The API address is the stored connection followed by a slash and a path.
                Assert.StartsWith(ScreenInput.LOCAL_CLOUD + "/", ZenteTro.App.Api.ApiAddress);

                run.Do("tap", "button: settings.png");
                // Picking a provider replaces the custom address in the stored LiveConnection row.
                run.Do("pick", "picker:", AppResources.Con_Miderel);
                run.WaitForScreen("picker: " + AppResources.Con_Miderel);
                run.Do("tap", "tap: <");
                run.WaitForScreen("== LoginPage ==");
                Assert.Equal("https://remote-b.example", Connection());
                Assert.StartsWith("https://remote-b.example/", ZenteTro.App.Api.ApiAddress);
            }
        }

        [Fact]
        public void RightPasswordOpensTheStationListAndKeepsTheCredentialsEncrypted()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                // No busy indicator is on screen before a login has started.
                Assert.DoesNotContain(run.Screen(), l => l.Contains("(busy)"));

                run.LogIn("demo", "demo1234");

                run.WaitForScreen("== StationListPage", STATION);
            }

            // These checks run after the run is disposed; they read the rows the login left in the
            // database.
            Assert.Equal("demo", Setting(AppSettingId.LastLoginUsername));
            Assert.NotEqual("demo1234", Setting(AppSettingId.LastLoginPassword));
            // The stored password differs from the typed one, yet App.Decrypt gives it back.
            Assert.Equal("demo1234", ZenteTro.App.Decrypt(Setting(AppSettingId.LastLoginPassword)));
        }

        [Fact]
        public void GestureLogsInWithTheRightPatternAndTheProviderButtonsSwitch()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.Do("type", "entry:", "demo");
                run.WaitForScreen("entry: demo");
                run.Do("tap", "button: hand_pointing_up.png");
                run.WaitForScreen("gesture pad", "entry: demo");
                run.Send("gesture 1-2-3");
                // The short pattern is refused with the server's invalid_grant error.
                run.WaitForScreen("== alert ==", AppResources.ConnectionError, "invalid_grant");
                // The alert's first button line dismisses it.
                run.Do("tap", "button:");
                // The lock button returns to password mode, where the gesture button shows again.
                run.Do("tap", "button: lock_open_outline.png");
                run.WaitForScreen("entry: demo", "button: hand_pointing_up.png");
                run.Do("tap", "button: hand_pointing_up.png");
                run.WaitForScreen("gesture pad");

                run.Send("gesture 1-2-3-5-7-8-9");

                run.WaitForScreen("== StationListPage", STATION);
            }
        }

        [Fact]
        public void FingerprintOfferedAfterAPasswordLoginLogsInOnlyWhenRecognised()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                // The fingerprint button appears only after a successful password login, on the
                // next start.
                Assert.DoesNotContain(run.Screen(), l => l.Contains("fingerprint.png"));
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("== StationListPage");
            }

            using (AndroidRun run = AndroidRun.Start())
            {
                // The check at the top of each pass makes sure "fail" and "cancel" did not log in;
                // only "ok" should reach the station list.
                foreach (string answer in new[] { "fail", "cancel", "ok" })
                {
                    Assert.DoesNotContain("StationListPage", run.Output);
                    run.Do("tap", "button: fingerprint.png");
                    run.WaitForScreen("(busy)");
                    run.Send("finger " + answer);
                    // The next tap waits until the prompt is answered and the busy indicator is
                    // gone.
                    run.Wait(() => !run.Screen().Any(l => l.Contains("(busy)")), "the prompt answered");
                }

                run.WaitForScreen("== StationListPage", STATION);
            }
        }

        [Fact]
        public void FingerprintLoginWithTheServerUnreachableShowsTheErrorAndFreesTheLogin()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("== StationListPage");
            }

            using (AndroidRun run = AndroidRun.Start())
            {
                run.Do("tap", "button: settings.png");
                run.WaitForScreen("== SettingsConnectionPage");
                // Port 1 on the local host refuses the connection, so the fingerprint login fails
                // at the network step.
                run.Do("type", "entry:", "http://localhost:1");
                run.WaitForScreen("entry: http://localhost:1");
                run.Do("tap", "tap: <");
                run.Do("tap", "button: fingerprint.png");
                run.Send("finger ok");
                run.WaitForScreen("== alert ==", "Connection refused");
                run.Do("tap", "button:");

                run.WaitForScreen("== LoginPage ==");
                // After the error, the login page must not stay busy.
                Assert.DoesNotContain(run.Screen(), l => l.Contains("(busy)"));
            }
        }

        [Fact]
        public void LogoutFromTheMenuReturnsToTheLoginThatWorksAgain()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.Do("tap", "toolbar: Settings");
                run.Do("tap", "blue_logout.png");
                run.WaitForScreen("== LoginPage ==", "entry: demo");

                // Skip 1 selects the second entry, the password, while the username stays filled
                // in after logout.
                run.Do("type", "entry:", "demo1234", 1);

                run.WaitForScreen("== StationListPage", STATION);
            }
        }

        [Fact]
        public void LoginIsRefusedWithoutAUsernameAndWithAWrongPassword()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                // Tapping login with an empty username gives the missing-user alert before any
                // request is sent.
                run.Do("tap", "button: " + AppResources.MainView_Login_Button_Text);
                run.WaitForScreen("== alert ==", AppResources.Login_MissingUser);
                run.Do("tap", "button:");

                run.LogIn("demo", "wrong");

                run.WaitForScreen("== alert ==", AppResources.ConnectionError, "invalid_grant");
                // The whole output is checked, so the station list must never have opened in this
                // run.
                Assert.DoesNotContain("StationListPage", run.Output);
            }
        }

        [Fact]
        public void RedirectAnswerStoresTheNewAddress()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("moved", "moved1234");

                run.WaitForScreen("== alert ==", AppResources.RedirectMessage);
                // The redirect answer replaces the stored connection, and the API address follows
                // it.
                Assert.Equal("http://127.0.0.1", Connection());
                Assert.StartsWith("http://127.0.0.1/", ZenteTro.App.Api.ApiAddress);
            }
        }

        [Fact]
        public void StoredLoginDataLogInByThemselvesOnTheNextStart()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                run.LogIn("demo", "demo1234");
                run.Do("tap", "toolbar: Settings");
                run.Do("tap", "blue_account_settings.png");
                run.WaitForScreen("== UserSettingsPage", "entry: dora.demo@example.com");
                run.Do("type", $"entry: ({AppResources.Username})", "demo");
                // The optional password entry shows masked text on screen.
                run.Do("type", $"entry: ({AppResources.PasswordOptional})", "demo1234");
                run.WaitForScreen("entry: demo", "entry: ********");
                run.Send("back");
                run.WaitForScreen("== StationListPage");
            }

            // The saved password is not stored as typed, and the next start logs in with no input.
            Assert.NotEqual("demo1234", Setting(AppSettingId.SavedLoginPassword));
            using (AndroidRun run = AndroidRun.Start())
            {
                run.WaitForScreen("== StationListPage", STATION);
            }
        }

        private static string Connection()
        {
            // Rows are keyed by the enum value's name, and the ?. gives null when no row exists.
            return ZenteTro.App.Database.AppConnections.GetByPk(AppConnectionId.LiveConnection.ToString())?.Value;
        }

        private static string Setting(AppSettingId id)
        {
            return ZenteTro.App.Database.AppSettings.GetByPk(id.ToString())?.Value;
        }
    }

    /// <summary>
    /// The app check on the start, with the maintenance file saying that the app is deprecated.
    /// </summary>
    public class AppCheckJobTests : IDisposable
    {
        public AppCheckJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void DeprecatedAppShowsTheMessageInTheDeviceLanguageAndOpensTheStore()
        {
            string data = Path.Combine(Path.GetTempPath(), "zentetro-deprecated-" + Guid.NewGuid().ToString("N") + ".json");
            // The copy marks the app as deprecated; the replace only works if the flag text
            // matches exactly.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("\"IsAppDeprecated\": false", "\"IsAppDeprecated\": true"));
            CloudHost cloud = CloudHost.Start(data);
            // DefaultThreadCurrentUICulture is process-wide, so it is saved here and restored in
            // finally to keep other tests unaffected.
            CultureInfo language = CultureInfo.DefaultThreadCurrentUICulture;
            try
            {
                // The first start checks with no connection saved, so no server answers: on to the login.
                using (ScreenInput.StartWithConnection())
                {
                }

                // With German as the UI culture, the deprecation message must appear in German on
                // the next start.
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
                using (AndroidRun run = AndroidRun.Start())
                {
                    run.WaitForScreen("== AppDeprecationPage ==", "Bitte installieren Sie die neue Version der App.");

                    run.Do("tap", "button: " + AppResources.AppDeprecationButtonText);

                    // The store button is checked through the Launcher.OpenAsync line in the
                    // output.
                    run.WaitForOutput("Launcher.OpenAsync: market://details?id=com.example.zentetro");
                }
            }
            finally
            {
                // This runs even when the test fails: it restores the culture, stops the server
                // and deletes the data copy.
                CultureInfo.DefaultThreadCurrentUICulture = language;
                cloud.Stop();
                File.Delete(data);
            }
        }
    }
}
