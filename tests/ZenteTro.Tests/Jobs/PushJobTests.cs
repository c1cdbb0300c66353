using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using CloudServer;
using GalaSoft.MvvmLight.Ioc;
using Plugin.CurrentActivity;
using Xunit;
using ZenteTro.Droid;
using ZenteTro.Droid.notifications;
using ZenteTro.Tests.Android;
using ZenteTro.Tests.Cloud;
using AppResources = ZenteTro.I18n.AppResources;

namespace ZenteTro.Tests.Jobs
{
    /// <summary>
    /// Notifications, alarm pushes and alarm calls, from the program's start and through the
    /// launcher's screen and notification shade, against the cloud stand-in.
    /// </summary>
    public class PushJobTests : IClassFixture<CloudServerFixture>, IDisposable
    {
        private const string FERIENHAUS = "a1000000-0000-4000-8000-000000001005";
        private const string LAGERHALLE = "a1000000-0000-4000-8000-000000001002";
        private const string CALL = "push stationId=" + LAGERHALLE + " stationName=Lagerhalle Nord alarmElement=Melder 12 messageType=0 tts=Alarm";
        private const string CALL_FERIENHAUS = "push stationId=" + FERIENHAUS + " stationName=Ferienhaus See alarmElement=Melder 3 messageType=0 tts=Alarm";

        public PushJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void ReadingAnUnreadNotificationLowersTheBadge()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                // The badge image carries the unread count: notification_3 for three,
                // notification_2 after one is read, plain notification.png once none are left.
                run.Do("tap", "toolbar: Notification notification_3.png");
                run.Do("tap", "Einbruchalarm Zone A");
                run.WaitForOutput("ReadPushNotification/");
                run.Send("back");

                run.WaitForScreen("== StationListPage", "toolbar: Notification notification_2.png");

                // Read all, then one more read: nothing is left unread.
                run.Do("tap", "toolbar: Notification notification_2.png");
                run.Do("tap", "toolbar: " + AppResources.ReadAll);
                run.WaitForOutput("ReadPushNotification/All");
                // Counted after the read-all, so the wait below needs the single read that follows
                // it.
                int reads = run.Output.Split("ReadPushNotification/").Length;
                run.Do("tap", "Netzausfall");
                run.Wait(() => run.Output.Split("ReadPushNotification/").Length > reads, "the read");
                run.Send("back");

                run.WaitForScreen("== StationListPage", "toolbar: Notification notification.png");
            }
        }

        [Fact]
        public void TappedAlarmPushOpensItsStationAndItsPlanActionThePlan()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                Push(run, FERIENHAUS, "Einbruch Ferienhaus");
                run.Send("open 1");
                run.WaitForScreen("== StationViewPage \"Ferienhaus See\"", "1005 Ferienhaus See");

                Push(run, LAGERHALLE, "Einbruch Lagerhalle");
                run.Send("action 1 1");

                run.WaitForScreen("== PdfViewerPage ==", "pdf: 1 page(s)", "Lagerhalle Nord");
                run.Send("back");
                run.WaitForScreen("== StationViewPage \"Lagerhalle Nord\"", "1002 Lagerhalle Nord");
            }
        }

        [Fact]
        public void TappedPushOpensItsStationWhenAnEarlierOneWasNotTapped()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                Push(run, FERIENHAUS, "Einbruch Ferienhaus");
                // The plugin's notification, posted after the app's own.
                run.Wait(() => Regex.Matches(run.Output, "Einbruch Ferienhaus \\[").Count == 2, "the second notification");
                Push(run, LAGERHALLE, "Einbruch Lagerhalle");
                // The earlier Ferienhaus notification is still untapped, and notification 1 must
                // still open the later push's station.
                run.Send("open 1");

                run.WaitForScreen("== StationViewPage \"Lagerhalle Nord\"", "1002 Lagerhalle Nord");
            }
        }

        [Fact]
        public void PushWithoutPayloadHasNoPlanAction()
        {
            using (AndroidRun run = AndroidRun.Start())
            {
                run.WaitForOutput("Displayed ZenteTro.Droid.MainActivity");
                run.Send("push body=Wartung Zentrale android_channel_id=intruderalert");

                // Without a payload the posted notification lists no actions.
                run.WaitForOutput("\"Integral Mobile\": Wartung Zentrale [actions: ]");
            }
        }

        [Fact]
        public void CallPushWithNoServicesRegisteredRaisesOneCallAlert()
        {
            using (AndroidRun run = AndroidRun.Start())
            {
                run.WaitForOutput("Displayed ZenteTro.Droid.MainActivity");
                // As in a process that the push started, where no activity registered the services.
                SimpleIoc.Default.Unregister<ILocalPushService>();
                run.Send(CALL);
                run.WaitForScreen("== CallScreenActivity ==");
                run.Do("tap", "button: Ablehnen");
                // The plugin's handler, after the app's two.
                run.WaitForOutput("channelId=1, id=0: not posted");

                Assert.Single(Regex.Matches(run.Output, "SendLocalCallPush for"));
            }
        }

        [Fact]
        public void AnsweredCallOpensItsStation()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                run.Send(CALL);
                run.WaitForScreen("== CallScreenActivity ==", "Lagerhalle Nord", "Melder 12");

                run.Do("tap", "button: Annehmen");

                run.WaitForScreen("== StationViewPage \"Lagerhalle Nord\"", "1002 Lagerhalle Nord");
                // The in-call flag must be cleared once the call has been answered.
                Assert.False(MainActivity.IsInCall);
            }
        }

        [Fact]
        public void UnansweredCallLeavesAMissedCallNoticeThatOpensTheStation()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                MissCall(run, CALL, "Lagerhalle Nord alarm Melder 12");
                run.Send("open 1");

                run.WaitForScreen("== StationViewPage \"Lagerhalle Nord\"", "1002 Lagerhalle Nord");
            }
        }

        [Fact]
        public void SecondMissedCallNoticeOpensItsOwnStation()
        {
            using (AndroidRun run = ScreenInput.StartWithConnection())
            {
                LogIn(run);
                MissCall(run, CALL, "Lagerhalle Nord alarm Melder 12");
                MissCall(run, CALL_FERIENHAUS, "Ferienhaus See alarm Melder 3");
                // The second notice must open its own station, not the one of the first missed
                // call.
                run.Send("open 1");

                run.WaitForScreen("== StationViewPage \"Ferienhaus See\"", "1005 Ferienhaus See");
            }
        }

        private static void LogIn(AndroidRun run)
        {
            run.LogIn("demo", "demo1234");
            run.WaitForScreen("== StationListPage", "Lagerhalle Nord");
        }

        /// <summary>
        /// A call that nobody answers: the call screen's 60 s timeout is run at once.
        /// </summary>
        private static void MissCall(AndroidRun run, string call, string notice)
        {
            run.Send(call);
            run.WaitForScreen("== CallScreenActivity ==");
            // The timer is reached by reflection through its field name, so renaming _timeoutTimer
            // breaks this helper; Change(0, Infinite) fires it once, at once.
            var screen = (CallScreenActivity)CrossCurrentActivity.Current.Activity;
            ((Timer)typeof(CallScreenActivity).GetField("_timeoutTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen)).Change(0, Timeout.Infinite);
            run.WaitForOutput("\"Verpasster Alarm\": " + notice);
            run.WaitForScreen("== StationListPage");
        }

        /// <summary>
        /// An alarm push for the station with a plan, as the cloud sends it; waits until it is posted.
        /// </summary>
        private static void Push(AndroidRun run, string stationId, string body)
        {
            // Doubled braces give literal JSON braces; the Plan entry in the payload is what gives
            // the notification its plan action.
            run.Send($"push body={body} android_channel_id=intruderalert payload={{\"StationId\":\"{stationId}\",\"Plan\":\"planid=4;elementid=9\"}}");
            run.WaitForOutput("\"Integral Mobile\": " + body);
        }
    }

    /// <summary>
    /// The plan viewer opened from an activity-log event whose plan reference does not parse.
    /// </summary>
    public class PlanNotFoundJobTests : IDisposable
    {
        public PlanNotFoundJobTests()
        {
            ScreenInput.ClearStorage();
        }

        public void Dispose()
        {
            ScreenInput.ClearStorage();
        }

        [Fact]
        public void EventWithAnUnreadablePlanShowsPlanNotFound()
        {
            string data = Path.Combine(Path.GetTempPath(), "zentetro-plan-" + Guid.NewGuid().ToString("N") + ".json");
            // The plan reference becomes a text that does not parse; the replace needs the exact
            // quoted text from data.json.
            File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("\"planid=1;elementid=3\"", "\"plan-7\""));
            CloudHost cloud = CloudHost.Start(data);
            try
            {
                using (AndroidRun run = ScreenInput.StartWithConnection())
                {
                    run.LogIn("demo", "demo1234");
                    run.Do("tap", "Buerohaus Mitte");
                    run.WaitForScreen("1001 Buerohaus Mitte");
                    run.Do("tap", "toolbar: Menu");
                    run.Do("tap", "Events");
                    run.Do("tap", "plan_icon.png");

                    run.WaitForScreen("== PdfViewerPage ==", AppResources.PlanNotFound);
                }
            }
            finally
            {
                // Stopped and deleted in finally, so a failed test leaves neither the cloud nor
                // the file behind.
                cloud.Stop();
                File.Delete(data);
            }
        }
    }
}
