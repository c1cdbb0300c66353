/*
 * Drives the running app through its account page against a locally started cloud and checks that
 * profile, password and gesture changes take effect. The constructor wipes app storage and starts
 * a fresh cloud from its seed data. Dispose stops that cloud and wipes storage again. xUnit builds
 * a new instance for each test, so no test sees another's changes. Each test calls OpenAccount to
 * log in and reach the page, then acts through AndroidRun by on-screen labels; LogOut and
 * ChangePassword bundle steps that several tests repeat.
 */
using System;
using CloudServer;
using Xunit;
using ZenteTro.Tests.Android;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// The user account page (station list, Settings, Useraccount), from the program's start
    /// against the cloud stand-in: profile, password and gesture. Each test changes the user, so
    /// each has a cloud of its own, started from the seed.
    /// </summary>
    public class UserSettingsJobTests : IDisposable
    {
        private readonly CloudHost _cloud;

        public UserSettingsJobTests()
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
        public void ProfileChangeIsSavedOnlyWithAnEmailAddressAndReadBack()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenAccount(run);
                // Replaces the first name, then types text without an @ into the email entry,
                // which must disable saving.
                run.Do("type", "entry: Dora", "Dorothea");
                run.Do("type", "entry: dora.demo@example.com", "dorothea");
                // With an invalid address the page shows the EnterEmail hint and lists the save
                // button as disabled.
                run.WaitForScreen(AppResources.EnterEmail, $"button: {AppResources.SaveUserData} (disabled)");
                run.Do("type", "entry: dorothea", "dorothea@example.com");
                run.WaitForScreen("entry: dorothea@example.com");

                // Saving leads back to the station list; reopening the account page then proves
                // the values were stored, not only kept on screen.
                run.Do("tap", "button: " + AppResources.SaveUserData);
                run.WaitForScreen("== StationListPage", "Objekt 1023");
                run.Do("tap", "blue_account_settings.png");

                run.WaitForScreen("== UserSettingsPage", "entry: Dorothea", "entry: dorothea@example.com");
            }
        }

        [Fact]
        public void ChangedPasswordLogsInAndTheOldOneNoLonger()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenAccount(run);
                // Changes from the seed password to a new one with a matching confirmation.
                ChangePassword(run, "demo1234", "neu5678", "neu5678");
                run.WaitForScreen("== alert ==", AppResources.ChangePasswordSuccess);
                // An empty label matches the alert's only button, which dismisses it.
                run.Do("tap", "button:");
                LogOut(run);

                // After the change the cloud refuses the old password with invalid_grant, and the
                // new one reaches the 22 seeded stations.
                run.LogIn("demo", "demo1234");
                run.WaitForScreen("== alert ==", "invalid_grant");
                run.Do("tap", "button:");
                run.LogIn("demo", "neu5678");

                run.WaitForScreen("== StationListPage", "22 stations");
            }
        }

        [Fact]
        public void PasswordChangeIsRefusedWithAWrongOldPasswordOrAnotherConfirmation()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenAccount(run);

                // A wrong old password and, once that alert is closed, a confirmation that differs
                // from the new password must each raise their own alert.
                ChangePassword(run, "falsch", "neu5678", "neu5678");
                run.WaitForScreen("== alert ==", "The old password is incorrect.");
                run.Do("tap", "button:");
                ChangePassword(run, "demo1234", "neu5678", "neu9999");
                run.WaitForScreen("== alert ==", "does not match its confirmation");
            }
        }

        [Fact]
        public void NewGestureIsSavedAndLogsInInsteadOfTheOldOne()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                OpenAccount(run);
                run.Do("tap", "button: " + AppResources.NewGesture);
                run.WaitForScreen("== UserSettingsGesturePage");
                // The gesture page asks for the account password before it shows the gesture pad.
                run.Do("type", "entry:", "demo1234");
                run.Do("tap", "button: " + AppResources.Next);
                run.WaitForScreen(AppResources.EnterGesture, "gesture pad");
                // The same path drawn twice, first to enter it and then to confirm it, is saved.
                run.Send("gesture 1-4-7-8-9");
                run.WaitForScreen(AppResources.ReenterGesture, "gesture pad");
                run.Send("gesture 1-4-7-8-9");
                run.WaitForScreen("== alert ==", AppResources.GestureSaved);
                run.Do("tap", "button:");
                run.WaitForScreen("== UserSettingsPage");
                LogOut(run);

                run.WaitForScreen("== LoginPage ==", "entry: demo");
                // Switches the login page to gesture input; a different path is refused with
                // invalid_grant, while the new one logs in.
                run.Do("tap", "button: hand_pointing_up.png");
                run.WaitForScreen("gesture pad");
                run.Send("gesture 1-2-3-5-7-8-9");
                run.WaitForScreen("== alert ==", "invalid_grant");
                run.Do("tap", "button:");
                run.Send("gesture 1-4-7-8-9");

                run.WaitForScreen("== StationListPage", "22 stations");
            }
        }

        private static void OpenAccount(AndroidRun run)
        {
            // Logs in as the seed user and opens the account page through the settings toolbar;
            // the seed email address in an entry shows that the page has loaded its data.
            run.LogIn("demo", "demo1234");
            run.WaitForScreen("Objekt 1023");
            run.Do("tap", "toolbar: Settings");
            run.Do("tap", "blue_account_settings.png");
            run.WaitForScreen("== UserSettingsPage", "entry: dora.demo@example.com");
        }

        /// <summary>
        /// Back to the station list, whose settings drawer is still open.
        /// </summary>
        private static void LogOut(AndroidRun run)
        {
            // Leaves the account page with the back key, then taps the logout icon in the drawer.
            run.Send("back");
            run.WaitForScreen("== StationListPage", "Objekt 1023");
            run.Do("tap", "blue_logout.png");
        }

        /// <summary>
        /// Fills the old, new and confirmed password, the page's 5th to 7th entries, and sends them.
        /// </summary>
        private static void ChangePassword(AndroidRun run, string oldPassword, string newPassword, string confirmation)
        {
            // Indexes are zero-based, so 4 to 6 address the entries named in the summary.
            run.Do("type", "entry:", oldPassword, 4);
            run.Do("type", "entry:", newPassword, 5);
            run.Do("type", "entry:", confirmation, 6);
            // Waits until three entries show masked text, so the change button is not tapped
            // before all three fields are filled.
            run.Wait(() => run.Screen().FindAll(l => l.Contains("entry: *")).Count == 3, "the passwords typed");
            run.Do("tap", "button: " + AppResources.ChangePassword);
        }
    }
}
