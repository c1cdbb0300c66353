/*
 * Receives Firebase Cloud Messaging data messages and shows each one as a high-priority
 * notification that opens MainActivity and offers a Plan action. It also registers the
 * notification channels that carry the app's alarm sounds. On API 26 and up,
 * CreateNotificationChannels must run before pushes arrive, because SendNotification uses a
 * requested channel only if it already exists and otherwise posts to defaultChannel.
 * OnMessageReceived reads payload, body, sound and channel from the message data and hands them to
 * SendNotification. Below API 26, the sound is set on the builder through GetNotificationUri
 * instead of coming from a channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Firebase.Messaging;
using ZenteTro.Models;
using Application = Android.App.Application;
using Uri = Android.Net.Uri;

namespace ZenteTro.Droid.notifications
{
    /// <summary>
    /// Firebase hands data messages to OnMessageReceived, while the static
    /// CreateNotificationChannels needs only a Context and no service instance.
    /// </summary>
    public class LANLALORPushNotificationService : FirebaseMessagingService
    {
        /// <summary>
        /// This channel is used when a push names no registered channel, and the same id serves as
        /// the fallback in ExtendedPushNotificationHandler.
        /// </summary>
        const string CHANNEL_default = "defaultChannel";
        /// <summary>
        /// These are the sound channel ids. Each one is also the sound key matched in
        /// GetNotificationUri and the name of a raw resource.
        /// </summary>
        const string CHANNEL_alarmalerteffect = "alarmalerteffect";
        const string CHANNEL_foghornbarge = "foghornbarge";
        const string CHANNEL_housefirealarm = "housefirealarm";
        const string CHANNEL_industrialalarm = "industrialalarm";
        const string CHANNEL_intruderalert = "intruderalert";
        const string CHANNEL_pagerbeeps = "pagerbeeps";
        const string CHANNEL_smokealarm = "smokealarm";
        const string CHANNEL_storedoorchime = "storedoorchime";
        const string CHANNEL_strangealarm= "strangealarm";
        const string CHANNEL_woopwoop = "woopwoop";

        const string DATA_PAYLOAD = "data.payload";

        /// <summary>
        /// These are the keys read from the message data: android_channel_id picks the channel on
        /// API 26 and up, and sound picks the sound below it.
        /// </summary>
        const string PAYLOAD = "payload";
        const string BODY = "body";
        const string SOUND = "sound";
        const string CHANNEL = "android_channel_id";

        /// <summary>
        /// Registers defaultChannel with the system default notification sound, plus one channel
        /// per sound key with its raw sound. Below API 26 there are no channels, and the method
        /// returns at once.
        /// </summary>
        public static void CreateNotificationChannels(Context context)
        {
            if ((int)Build.VERSION.SdkInt < 26)
            {
                return;
            }

            NotificationManager manager = (NotificationManager) context.GetSystemService(Context.NotificationService);

            // audio attributes for sounds as notification sound
            AudioAttributes attributes = new AudioAttributes.Builder()
                .SetUsage(AudioUsageKind.Notification)
                .Build();

            // notifications using the default sound
            Uri defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            // All channels share the settings from CreateBlankoChannel and differ only in id and
            // sound.
            NotificationChannel defaultChannel = CreateBlankoChannel(CHANNEL_default);
            // Android fixes a channel's sound once the channel exists, so sounds set here take
            // effect only on devices where the channel is created for the first time.
            defaultChannel.SetSound(defaultSoundUri, attributes);
            // Creating a channel whose id already exists does not duplicate it, so this method may
            // run at every start.
            manager.CreateNotificationChannel(defaultChannel);

            // notifications with a custom sound
            Uri alarmalerteffectSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.alarmalerteffect));
            NotificationChannel alarmalerteffectChannel = CreateBlankoChannel(CHANNEL_alarmalerteffect);
            alarmalerteffectChannel.SetSound(alarmalerteffectSoundUri, attributes);
            manager.CreateNotificationChannel(alarmalerteffectChannel);

            Uri foghornbargeSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.foghornbarge));
            NotificationChannel foghornbargeChannel = CreateBlankoChannel(CHANNEL_foghornbarge);
            foghornbargeChannel.SetSound(foghornbargeSoundUri, attributes);
            manager.CreateNotificationChannel(foghornbargeChannel);

            Uri housefirealarmSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.housefirealarm));
            NotificationChannel housefirealarmChannel = CreateBlankoChannel(CHANNEL_housefirealarm);
            housefirealarmChannel.SetSound(housefirealarmSoundUri, attributes);
            manager.CreateNotificationChannel(housefirealarmChannel);

            Uri industrialalarmSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.industrialalarm));
            NotificationChannel industrialalarmChannel = CreateBlankoChannel(CHANNEL_industrialalarm);
            industrialalarmChannel.SetSound(industrialalarmSoundUri, attributes);
            manager.CreateNotificationChannel(industrialalarmChannel);

            Uri intruderalertSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.intruderalert));
            NotificationChannel intruderalertChannel = CreateBlankoChannel(CHANNEL_intruderalert);
            intruderalertChannel.SetSound(intruderalertSoundUri, attributes);
            manager.CreateNotificationChannel(intruderalertChannel);

            Uri pagerbeepsSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.pagerbeeps));
            NotificationChannel pagerbeepsChannel = CreateBlankoChannel(CHANNEL_pagerbeeps);
            pagerbeepsChannel.SetSound(pagerbeepsSoundUri, attributes);
            manager.CreateNotificationChannel(pagerbeepsChannel);

            Uri smokealarmSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.smokealarm));
            NotificationChannel smokealarmChannel = CreateBlankoChannel(CHANNEL_smokealarm);
            smokealarmChannel.SetSound(smokealarmSoundUri, attributes);
            manager.CreateNotificationChannel(smokealarmChannel);

            Uri storedoorchimeSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.storedoorchime));
            NotificationChannel storedoorchimeChannel = CreateBlankoChannel(CHANNEL_storedoorchime);
            storedoorchimeChannel.SetSound(storedoorchimeSoundUri, attributes);
            manager.CreateNotificationChannel(storedoorchimeChannel);

            Uri strangealarmSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.strangealarm));
            NotificationChannel strangealarmChannel = CreateBlankoChannel(CHANNEL_strangealarm);
            strangealarmChannel.SetSound(strangealarmSoundUri, attributes);
            manager.CreateNotificationChannel(strangealarmChannel);

            Uri woopwoopSoundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                           "android.resource",
                                           context.PackageName,
                                           Resource.Raw.woopwoop));
            NotificationChannel woopwoopChannel = CreateBlankoChannel(CHANNEL_woopwoop);
            woopwoopChannel.SetSound(woopwoopSoundUri, attributes);
            // This is the last of the ten sound channels. A new sound needs a block here, a
            // constant, a case in both GetNotificationUri methods, and a raw resource of the same
            // name.
            manager.CreateNotificationChannel(woopwoopChannel);
        }

        /// <summary>
        /// Creates a channel whose id and user-visible name are both the given string. It has High
        /// importance, so alerts can appear as heads-up notifications, with vibration and lights on
        /// and full content on the lock screen.
        /// </summary>
        static NotificationChannel CreateBlankoChannel(string name)
        {
            NotificationChannel channel = new NotificationChannel(name, name, NotificationImportance.High);
            channel.EnableVibration(true);
            channel.EnableLights(true);
            channel.LockscreenVisibility = NotificationVisibility.Public;
            return channel;
        }

        /// <summary>
        /// Firebase calls this for each data message. A missing payload key leaves an empty string,
        /// which, unlike in ExtendedPushNotificationHandler, is still passed to the
        /// PushNotificationPayload constructor, as is a Guid-shaped value.
        /// </summary>
        public override void OnMessageReceived(RemoteMessage message)
        {
            IDictionary<string, string> data = message.Data;

            string payloadString = string.Empty;
            
            if (data.ContainsKey(PAYLOAD))
            {
                data.TryGetValue(PAYLOAD, out payloadString);
            }

            PushNotificationPayload payload = new PushNotificationPayload(payloadString);
            // An absent body, sound or channel becomes an empty string: an empty channel leads to
            // defaultChannel, and an empty sound leads to the default notification sound.
            string body = data.ContainsKey(BODY) ? data[BODY] : string.Empty;
            string sound = data.ContainsKey(SOUND) ? data[SOUND] : string.Empty;
            string channel = data.ContainsKey(CHANNEL) ? data[CHANNEL] : string.Empty;

            // The station id and the serialized payload come from the parsed payload object, not
            // from the raw string.
            SendNotification(payload.StationId, body, sound, channel, payload.Serialized());
        }

        /// <summary>
        /// Builds a tap intent and a Plan action intent to MainActivity, both carrying StationId
        /// and PdfData, then posts the notification under the fixed id 999.
        /// </summary>
        void SendNotification(string stationId, string body, string sound, string channel, string payload)
        {
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.PutExtra("StationId", stationId);
            intent.PutExtra("PdfData", payload);
            // ClearTop closes any activities above a running MainActivity, so the tap lands there.
            intent.AddFlags(ActivityFlags.ClearTop);
            
            
            
            // Same request code 0 as the other push tap intents in the app, so UpdateCurrent makes a
            // new push replace the extras of an older pending tap intent.
            PendingIntent pendingIntent = PendingIntent.GetActivity(Application.Context, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            // This intent differs from the tap intent by its PdfAction action. Although it also
            // uses request code 0, Android therefore keeps it as a separate PendingIntent instead
            // of overwriting the tap intent's extras.
            Intent actionIntent = new Intent(this, typeof(MainActivity));
            actionIntent.PutExtra("StationId", stationId);
            actionIntent.SetAction("PdfAction");
            actionIntent.PutExtra("PdfData", payload);
            actionIntent.AddFlags(ActivityFlags.ClearTop);
            // OneShot lets the Plan action launch only once, and UpdateCurrent gives an existing
            // matching PendingIntent this push's extras.
            PendingIntent actionPendingIntent = PendingIntent.GetActivity(Application.Context, 0, actionIntent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            Context context = Application.Context;
            NotificationManager manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            NotificationCompat.Builder builder = null;

            // On API 26 and up a notification must name a channel. The requested one is used only
            // if it was registered, and defaultChannel otherwise; for example, "smokealarm" is
            // used as is and "" falls back.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                if (manager.NotificationChannels.Any(c => c.Id.Equals(channel)))
                {
                    builder = new NotificationCompat.Builder(context, channel);
                }
                else
                {
                    builder = new NotificationCompat.Builder(context, CHANNEL_default);
                }
            }
            else
            {
                // Below API 26 channels don't exist, so the sound named by the push is set on the
                // builder.
                builder = new NotificationCompat.Builder(context);
                builder.SetSound(GetNotificationUri(sound, context));
            }

            // Every push shown here gets the Plan action, even when the payload was empty.
            NotificationCompat.Action.Builder actionBuilder = new NotificationCompat.Action.Builder(Resource.Drawable.menu_plantable, "Plan", actionPendingIntent);

            builder.SetSmallIcon(Resource.Drawable.lanlalor_notification);
            builder.SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.lanlalor_notification));

            builder.SetContentTitle("Integral Mobile");
            builder.SetContentText(body);
            builder.SetAutoCancel(true);
            // The body is shown both as the collapsed text and as the expanded big text, so long
            // bodies can be read in full.
            builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(body));
            builder.SetContentIntent(pendingIntent);
            builder.SetPriority(NotificationCompat.PriorityMax);  // um das HUD-Popup zu bekommen

            builder.AddAction(actionBuilder.Build());

            // With a fixed id, each new push replaces the previous one from this service. The id
            // differs from the 0 used by ExtendedPushNotificationHandler.SendNotification, so the
            // two don't replace each other.
            int pushId = 999;

            manager.Notify(pushId, builder.Build());
        }

        Uri GetNotificationUri(string sound, Context context)
        {
            Uri soundUri;

            switch (sound)
            {
                case CHANNEL_alarmalerteffect:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.alarmalerteffect));
                    break;
                case CHANNEL_foghornbarge:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.foghornbarge));
                    break;
                case CHANNEL_housefirealarm:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.housefirealarm));
                    break;
                case CHANNEL_industrialalarm:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.industrialalarm));
                    break;
                case CHANNEL_intruderalert:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.intruderalert));
                    break;
                case CHANNEL_pagerbeeps:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.pagerbeeps));
                    break;
                case CHANNEL_smokealarm:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.smokealarm));
                    break;
                case CHANNEL_storedoorchime:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.storedoorchime));
                    break;
                case CHANNEL_strangealarm:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.strangealarm));
                    break;
                case CHANNEL_woopwoop:
                    soundUri = Uri.Parse(string.Format("{0}://{1}/{2}",
                                   "android.resource",
                                   context.PackageName,
                                   Resource.Raw.woopwoop));
                    break;
                default:
                    // This is also reached when the message had no sound key, since the key is
                    // then the empty string.
                    soundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                    break;
            }

            return soundUri;
        }
    }
}
