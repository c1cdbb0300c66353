/*
 * Starts the app through AndroidRun, which runs the launcher on a main thread of its own, and
 * waits for a line in the console output: "I/Forms: shows …" from the presenter or "Displayed …"
 * for the activity. Each test then checks the state the start left behind: the Forms application
 * and its first page, the IoC registrations, a start argument, the permission request and the
 * notification channels. Disposing the run quits the app and resets the statics before the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using GalaSoft.MvvmLight.Ioc;
using Plugin.CurrentActivity;
using PelveNix.Mobile.Services.Common;
using PelveNix.Mobile.Services.I18n;
using PelveNix.Mobile.Services.Media;
using PelveNix.Mobile.Storage;
using Plugin.PushNotification;
using XLabs.Platform.Device;
using Xunit;
using ZenteTro.Droid;
using ZenteTro.Droid.notifications;
using ZenteTro.Views.Phone;
using FormsApplication = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace ZenteTro.Tests.Android
{
    /// <summary>
    /// The app's start on this machine, as the launcher does it: MainApplication, SplashActivity,
    /// MainActivity, App.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartRegistersTheServicesAndShowsTheFirstPage()
        {
            using (var run = AndroidRun.Start())
            {
                // Waiting for this line means the presenter has shown the page, so the page's
                // construction and the start's registrations are done before the asserts run.
                run.WaitForOutput("I/Forms: shows ZenteTro.Views.Phone.AppDeprecationPage");

                Assert.IsType<ZenteTro.App>(FormsApplication.Current);
                // The main page must be a NavigationPage whose root is the deprecation page; any
                // other main page type makes the cast throw, and the test fails.
                Assert.IsType<AppDeprecationPage>(((NavigationPage)FormsApplication.Current.MainPage).RootPage);
                Assert.True(SimpleIoc.Default.IsRegistered<ILocalizationService>());
                Assert.True(SimpleIoc.Default.IsRegistered<IDevice>());
                Assert.True(SimpleIoc.Default.IsRegistered<IPushNotificationService>());
                Assert.True(SimpleIoc.Default.IsRegistered<IAudioService>());
                Assert.True(SimpleIoc.Default.IsRegistered<IOperatingSystemService>());
                Assert.True(SimpleIoc.Default.IsRegistered<ILocalPushService>());
                Assert.True(SimpleIoc.Default.IsRegistered<ISQLite>());
            }
        }

        [Fact]
        public void PermissionRequestsEndOnEachStart()
        {
            using (var run = AndroidRun.Start())
            {
                run.WaitForOutput("Displayed ZenteTro.Droid.MainActivity");

                // What OnStart runs on each start, here for a second one.
                var main = (MainActivity)CrossCurrentActivity.Current.Activity;
                // RequestAppPermissions is not public, so the test reaches it by reflection and
                // casts its result to Task; if the method is renamed, GetMethod returns null and
                // Invoke throws.
                var request = (Task)typeof(MainActivity).GetMethod("RequestAppPermissions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, null);
                // Task.Wait with a timeout returns false instead of throwing when the task is
                // still running, so a permission request that never ends fails here after 5
                // seconds.
                Assert.True(request.Wait(TimeSpan.FromSeconds(5)));
            }
        }

        [Fact]
        public void StationIdExtraReachesTheApp()
        {
            // AutoStartStationId is a static that outlives a run, so it is cleared first; a value
            // left by an earlier test cannot then make the assert pass.
            ZenteTro.App.AutoStartStationId = null;
            // The argument goes to AndroidLauncher.Launcher.Run through AndroidRun.Start.
            using (var run = AndroidRun.Start("StationId=7d5e1f2a-9c4b-4e8d-a1f0-3b6c2d8e9f10"))
            {
                run.WaitForOutput("I/Forms: shows ZenteTro.Views.Phone.AppDeprecationPage");

                Assert.Equal("7d5e1f2a-9c4b-4e8d-a1f0-3b6c2d8e9f10", ZenteTro.App.AutoStartStationId);
            }
        }

        [Fact]
        public void AlarmPushIsPostedOnAChannelThatTheStartCreated()
        {
            using (var run = AndroidRun.Start())
            {
                run.WaitForOutput("Displayed ZenteTro.Droid.MainActivity");

                PushNotificationManager.Deliver(new Dictionary<string, string>
                {
                    ["payload"] = Guid.NewGuid().ToString(),
                    ["body"] = "Einbruch Erdgeschoss",
                    ["android_channel_id"] = "smokealarm"
                });

                var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
                // Assert.Single requires exactly one active notification, so a second post, or one
                // left from the start, fails the test.
                Notification posted = Assert.Single(manager.GetActiveNotifications()).Notification;
                // The push asked for "smokealarm", but the notification must be on "smokealarm1",
                // one of the channels the start created.
                Assert.Equal("smokealarm1", posted.ChannelId);
                // The channel's sound URI must end with "/" and the id of the raw smokealarm
                // resource.
                Assert.Contains(manager.NotificationChannels, c => c.Id == "smokealarm1" && c.Sound.ToString().EndsWith("/" + Resource.Raw.smokealarm));
                // The start also created "call2", a channel this push did not use.
                Assert.Contains(manager.NotificationChannels, c => c.Id == "call2");
            }
        }
    }
}
