/*
 * Sets up the Android application at process start: it hooks the current-activity and fingerprint
 * plugins, then configures push notifications. InitializePush first creates the sound-specific
 * notification channels (API 26+ only), stores the current push token in shared preferences, and
 * subscribes handlers for token refreshes and incoming pushes before calling
 * PushNotificationManager.Initialize. A push whose data holds all five call keys is turned into a
 * local call notification through LocalPushService. Which of the two received handlers sends it
 * depends on whether SimpleIoc has an ILocalPushService registered. Other pushes are rebuilt as a
 * local notification only while the app is in the foreground and MainActivity.IsInCall is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using GalaSoft.MvvmLight.Ioc;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Plugin.PushNotification;
using ZenteTro.Droid.notifications;
using Xamarin.Essentials;

namespace ZenteTro.Droid
{
    [Application]
    public class MainApplication : Application
    {
        /// <summary>
        /// Each constant is both the display name of a sound channel and the base of its id;
        /// CreateBlankoChannel appends "1", so this one yields id "sound.caf1".
        /// </summary>
        private const string CHANNEL_default = "sound.caf";
        private const string CHANNEL_alarmalerteffect = "alarmalerteffect";
        private const string CHANNEL_foghornbarge = "foghornbarge";
        private const string CHANNEL_housefirealarm = "housefirealarm";
        private const string CHANNEL_industrialalarm = "industrialalarm";
        private const string CHANNEL_intruderalert = "intruderalert";
        private const string CHANNEL_pagerbeeps = "pagerbeeps";
        private const string CHANNEL_smokealarm = "smokealarm";
        private const string CHANNEL_storedoorchime = "storedoorchime";
        private const string CHANNEL_strangealarm = "strangealarm";
        private const string CHANNEL_woopwoop = "woopwoop";
        private const string PAYLOAD = "payload";
        private const string BODY = "body";
        private const string SOUND = "sound";
        private const string CHANNEL = "android_channel_id";

        /// <summary>
        /// Xamarin.Android calls this JNI constructor to wrap the Java-side Application instance.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            // Init must come before the resolver is set; the lambda is evaluated at each
            // fingerprint call, so it returns whichever activity the plugin is tracking at that
            // moment.
            CrossCurrentActivity.Current.Init(this);
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            InitializePush();
        }

        private void InitializePush()
        {
            // Channels are created before any handler is attached or the push manager is
            // initialized, so notifications posted afterwards find their channel ids.
            CreatePushChannel(this);

            // The plugin's current token is written to the "registrationId" preference;
            // HandleTokenRefresh overwrites it later.
            SendRegistrationToServer(CrossPushNotification.Current.Token);

            CrossPushNotification.Current.OnTokenRefresh += HandleTokenRefresh;
            CrossPushNotification.Current.OnNotificationReceived += HandleNotificationReceived;

            // The third argument is true only on the first launch of version "1.4.3" and false on
            // every later launch; the two branches differ in nothing else.
            if (VersionTracking.IsFirstLaunchForVersion("1.4.3"))
            {
                PushNotificationManager.Initialize(this, new ExtendedPushNotificationHandler(), true);
            }
            else
            {
                PushNotificationManager.Initialize(this, new ExtendedPushNotificationHandler(), false);
            }

            // This second handler runs in addition to HandleNotificationReceived. It sends a call
            // push only when no ILocalPushService is registered in SimpleIoc, and
            // HandleNotificationReceived only when one is, so a call raises one call alert.
            CrossPushNotification.Current.OnNotificationReceived += (sender, push) =>
            {
                // Registration is checked on every push, so the result reflects SimpleIoc at
                // receipt time rather than at startup.
                bool foundIoc = SimpleIoc.Default.IsRegistered<ILocalPushService>();
                bool isVoipPush = IsVoipPush(push.Data);

                Android.Util.Log.Warn("LANLALOR", $"PUSH INCOMMING - {foundIoc}--{isVoipPush} {string.Join(" <|> ", push.Data.Select((d) => $"{d.Key}: {d.Value}"))}");

                if (!foundIoc && isVoipPush)
                {
                    Android.Util.Log.Warn("LANLALOR", "CALLLLLL");
                    var localService = new LocalPushService();
                    // IsVoipPush checks only that the keys exist, so a messageType value that is
                    // not an integer makes int.Parse throw a FormatException here.
                    localService.SendLocalCallPush(
                        push.Data["stationId"].ToString(),
                        push.Data["stationName"].ToString(),
                        push.Data["alarmElement"].ToString(),
                        int.Parse(push.Data["messageType"].ToString())
                    );
                }
            };
        }

        private static void CreatePushChannel(Context context)
        {
            // Notification channels exist only from API 26 (Android 8.0); on older versions
            // nothing is created and VersionTracking.Track below is not reached.
            if ((int)Build.VERSION.SdkInt < 26)
            {
                return;
            }

            var notificationManager = (NotificationManager)context.GetSystemService(NotificationService);
            // These attributes are shared by every sound channel below; the call channel builds
            // its own.
            AudioAttributes attributes = new AudioAttributes.Builder()
                .SetUsage(AudioUsageKind.Notification)
                .Build();

            // Track runs before this method's version check and before the matching check in
            // InitializePush, which runs after this method returns.
            VersionTracking.Track();

            // The ids deleted here are "defaultChannel" and the bare constant values. The channels
            // created below get a "1" suffix, so these deletions do not touch them.
            if (VersionTracking.IsFirstLaunchForVersion("1.4.3"))
            {
                notificationManager.DeleteNotificationChannel("defaultChannel");
                notificationManager.DeleteNotificationChannel(CHANNEL_default);
                notificationManager.DeleteNotificationChannel(CHANNEL_alarmalerteffect);
                notificationManager.DeleteNotificationChannel(CHANNEL_foghornbarge);
                notificationManager.DeleteNotificationChannel(CHANNEL_housefirealarm);
                notificationManager.DeleteNotificationChannel(CHANNEL_industrialalarm);
                notificationManager.DeleteNotificationChannel(CHANNEL_intruderalert);
                notificationManager.DeleteNotificationChannel(CHANNEL_pagerbeeps);
                notificationManager.DeleteNotificationChannel(CHANNEL_smokealarm);
                notificationManager.DeleteNotificationChannel(CHANNEL_storedoorchime);
                notificationManager.DeleteNotificationChannel(CHANNEL_strangealarm);
                notificationManager.DeleteNotificationChannel(CHANNEL_woopwoop);
            }

            // Unlike the other sound channels, the default channel uses the system notification
            // sound instead of a raw resource.
            Android.Net.Uri sound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            var channelBlanko = CreateBlankoChannel(CHANNEL_default);
            channelBlanko.SetSound(sound, attributes);
            notificationManager.CreateNotificationChannel(channelBlanko);

            Android.Net.Uri soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.alarmalerteffect
                );
            var channel = CreateBlankoChannel(CHANNEL_alarmalerteffect);
            channel.SetSound(soundUri, attributes);
            // When a channel with the same id already exists, Android keeps its sound and
            // importance, so the settings applied here take effect only the first time the channel
            // is created.
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.foghornbarge
                );
            channel = CreateBlankoChannel(CHANNEL_foghornbarge);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.housefirealarm
                );
            channel = CreateBlankoChannel(CHANNEL_housefirealarm);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.industrialalarm
                );
            channel = CreateBlankoChannel(CHANNEL_industrialalarm);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.intruderalert
                );
            channel = CreateBlankoChannel(CHANNEL_intruderalert);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.pagerbeeps
                );
            channel = CreateBlankoChannel(CHANNEL_pagerbeeps);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.smokealarm
                );
            channel = CreateBlankoChannel(CHANNEL_smokealarm);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.storedoorchime
                );
            channel = CreateBlankoChannel(CHANNEL_storedoorchime);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.strangealarm
                );
            channel = CreateBlankoChannel(CHANNEL_strangealarm);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            soundUri = Android.Net.Uri.Parse(
                    ContentResolver.SchemeAndroidResource + "://" +
                    context.PackageName + "/" + Resource.Raw.woopwoop
                );
            channel = CreateBlankoChannel(CHANNEL_woopwoop);
            channel.SetSound(soundUri, attributes);
            notificationManager.CreateNotificationChannel(channel);

            //Notification Channel for CALL
            var notificationChannelCall = new NotificationChannel("call2", "Alarm Anrufe", NotificationImportance.Max);
            // The call channel is built directly rather than through CreateBlankoChannel, so its
            // id "call2" has no suffix, it has no DND bypass, and it uses the ringtone sound with
            // NotificationRingtone usage.
            Android.Net.Uri soundCall = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
            AudioAttributes attributesCall = new AudioAttributes.Builder().SetUsage(AudioUsageKind.NotificationRingtone)?.Build();
            notificationChannelCall.SetSound(soundCall, attributesCall);
            notificationChannelCall.EnableVibration(true);
            notificationChannelCall.EnableLights(true);
            notificationChannelCall.Importance = NotificationImportance.Max;
            notificationChannelCall.LockscreenVisibility = NotificationVisibility.Public;
            notificationManager?.CreateNotificationChannel(notificationChannelCall);
        }

        private static NotificationChannel CreateBlankoChannel(String name)
        {
            // For example, "woopwoop" gives id "woopwoop1" and name "woopwoop". High importance
            // set here is raised to Max below, before the channel is registered, so Max is what
            // the channel gets.
            var channel = new NotificationChannel(name+"1", name, NotificationImportance.High);
            channel.EnableVibration(true);
            channel.EnableLights(true);
            channel.LockscreenVisibility = NotificationVisibility.Public;
            channel.Importance = NotificationImportance.Max;
            // DND bypass is requested for every sound channel. Whether the system honours it also
            // depends on the user's notification policy.
            channel.SetBypassDnd(true);
            return channel;
        }

        private static bool IsVoipPush(IDictionary<string,object> data)
        {
            // All five keys must be present, but their values are not checked. "tts" is required
            // here, yet neither call path reads it.
            return data.ContainsKey("stationId") &&
                   data.ContainsKey("stationName") &&
                   data.ContainsKey("alarmElement") &&
                   data.ContainsKey("messageType") &&
                   data.ContainsKey("tts");
        }

        private void SendRegistrationToServer(string token)
        {
            // The preference file is named after the package and kept private. Commit writes
            // synchronously, and its success flag is ignored.
            var sharedPreferences = GetSharedPreferences(Application.Context.PackageName, FileCreationMode.Private);
            var editor = sharedPreferences.Edit();
            editor.PutString("registrationId", token);
            editor.Commit();
        }

        private void HandleNotificationReceived(object sender, PushNotificationDataEventArgs args)
        {
            // Handle VOIP Call; with no ILocalPushService registered, the second handler sends it.
            if(IsVoipPush(args.Data) && !SimpleIoc.Default.IsRegistered<ILocalPushService>())
            {
                return;
            }

            // Execution reaches here only for a non-call push or when ILocalPushService is
            // registered. The second handler skips that case, so this branch alone sends the call.
            if(IsVoipPush(args.Data))
            {
                var localService = new LocalPushService();
                localService.SendLocalCallPush(
                    args.Data["stationId"].ToString(),
                    args.Data["stationName"].ToString(),
                    args.Data["alarmElement"].ToString(),
                    int.Parse(args.Data["messageType"].ToString())
                );
                return;
            }

            // While MainActivity.IsInCall is true, ordinary pushes are dropped without a
            // notification.
            if (MainActivity.IsInCall)
            {
                return;
            }

            // GetMyMemoryState fills in this process's importance. Any value other than Foreground
            // counts as background, so an app that is only Visible returns early.
            var processInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(processInfo);
            bool isBackground = processInfo.Importance != Android.App.Importance.Foreground;

            Console.WriteLine($"RECEIVED EVENT isBG: {isBackground} --- {string.Join("|||", args.Data.Select((d) => $"[{d.Key}]-{d.Value}"))}");

            if (isBackground)
            {
                return;
            }

            // Only foreground, non-call pushes reach this point, where the payload is rebuilt as a
            // local notification.
            ExtendedPushNotificationHandler.BuildLocalPush(args.Data);
        }

        private void HandleTokenRefresh(object sender, PushNotificationTokenEventArgs args)
        {
            // The refreshed token replaces the stored "registrationId" value.
            SendRegistrationToServer(args.Token);
        }
    }
}
