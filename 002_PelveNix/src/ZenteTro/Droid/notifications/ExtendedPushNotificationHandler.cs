/*
 * Turns incoming push data and locally raised alerts into Android notifications with a tap intent,
 * an optional "Plan" action and an alarm sound. OnBuildNotification adds to a builder handed in by
 * the push plugin's default handler, while BuildLocalPush builds, fills and posts a notification
 * itself. Both read the same dictionary through ProcessPushData, pick intents through
 * GetPushActionData and fill the builder in SetPushData. Channels exist from API 26 on; below
 * that, the sound from GetNotificationUri is set directly on the builder. The static
 * MainActivity.IsInCall flag decides whether earlier notifications are cleared before a push is
 * shown.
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
using ZenteTro.Droid.notifications;
using ZenteTro.Models;
using Plugin.PushNotification;
using Console = System.Console;
using Uri = Android.Net.Uri;

namespace ZenteTro.Droid.notifications
{
    
    /// <summary>
    /// All helpers are static, so BuildLocalPush can be called without a handler instance.
    /// </summary>
    public class ExtendedPushNotificationHandler : DefaultPushNotificationHandler
    {
        /// <summary>
        /// These strings serve both as channel ids and as sound keys; they must match the channel
        /// ids created in LANLALORPushNotificationService and the raw resource names.
        /// </summary>
        const string CHANNEL_alarmalerteffect = "alarmalerteffect";
        const string CHANNEL_foghornbarge = "foghornbarge";
        const string CHANNEL_housefirealarm = "housefirealarm";
        const string CHANNEL_industrialalarm = "industrialalarm";
        const string CHANNEL_intruderalert = "intruderalert";
	    const string CHANNEL_pagerbeeps= "pagerbeeps";
        const string CHANNEL_smokealarm = "smokealarm";
	    const string CHANNEL_storedoorchime = "storedoorchime";
	    const string CHANNEL_strangealarm= "strangealarm";
	    const string CHANNEL_woopwoop= "woopwoop";

        /// <summary>
        /// This is the fallback channel for pushes whose android_channel_id names no channel
        /// registered on the device. It must equal the default channel id created in
        /// LANLALORPushNotificationService.CreateNotificationChannels.
        /// </summary>
        const string CHANNEL_default = "defaultChannel";

        /// <summary>
        /// These are the keys read from the push data dictionary: android_channel_id names the
        /// channel, and sound names one of the sound keys above.
        /// </summary>
        const string PAYLOAD = "payload";
        const string BODY = "body";
        const string SOUND = "sound";
        const string CHANNEL = "android_channel_id";

        /// <summary>
        /// This runs on the builder handed in by the plugin. The override sets content, intents,
        /// sound and visibility on it but never posts it itself.
        /// </summary>
        public override void OnBuildNotification(NotificationCompat.Builder notificationBuilder, IDictionary<string, object> parameters)
        {
            Context context = global::Android.App.Application.Context;

            // Nachrichten von der FCMN-Zentrale kommen immer und werden hier IMMERverarbeitet und hier an dieser Stelle ist noch kein Anruf eingegangen
            if (!MainActivity.IsInCall)
            {
                // Clears every notification the app shows, so the new push stands alone. It is
                // skipped while a call is ringing, so the call notification survives.
                NotificationManager manager = (NotificationManager) context.GetSystemService(Context.NotificationService);
                manager?.CancelAll();
            }
                
			(PushNotificationPayload payload, string body, string channel, string sound) pushData = ProcessPushData(parameters);

			// A payload is parsed for every value that is neither a Guid nor empty.
			if(pushData.payload != null)
			{
				(PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder) actionData = GetPushActionData(context, pushData.payload.StationId, pushData.payload.Serialized());
				// A parsed payload supplies the station id, its serialized form as PdfData, and
				// the Plan action.
				SetPushData(notificationBuilder, pushData.body, pushData.channel, actionData.pendingIntent, actionData.actionBuilder, context);
			}
			else if(parameters.ContainsKey(PAYLOAD))
			{
				(PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder) actionData = GetPushActionData(context, parameters[PAYLOAD].ToString(), null);
				// Here the raw payload is a Guid or is empty, and it is passed on as the station
				// id itself, with no PdfData and no action. For example, a payload of
				// 3f2504e0-4f89-11d3-9a0c-0305e82c3301 opens MainActivity with that StationId.
				SetPushData(notificationBuilder, pushData.body, pushData.channel, actionData.pendingIntent, null, context);
			}
			else
			{
				// With no payload key at all, the notification gets no tap intent from this
				// method.
				SetPushData(notificationBuilder, pushData.body, pushData.channel, null, null, context);
			}

			// API 25 and lower have no channels, so the chosen sound is put on the builder itself.
			if((int)Build.VERSION.SdkInt <= 25)
			{
                notificationBuilder.SetSound(GetNotificationUri(pushData.sound, context));
			}

            // bei Bedarf das Display fuer 5 Sekunden aufwecken
            var pm = (PowerManager)global::Android.App.Application.Context.GetSystemService(Context.PowerService);
            // The screen is woken only when it is off. The wake lock is taken with a 5000 ms
            // timeout, so it releases itself without a Release call.
            if ((pm != null) && (!pm.IsInteractive))
            {
                var wl = pm.NewWakeLock(
                    WakeLockFlags.ScreenDim | WakeLockFlags.AcquireCausesWakeup,
                    "LANLALOR:NotifcationWakelock");
                wl?.Acquire(5000);
            }

	        // Lets the full notification show on the lock screen.
	        notificationBuilder.SetVisibility(NotificationCompat.VisibilityPublic);

		}

        /// <summary>
        /// Erzeugt eine lokale Push-Message
        /// </summary>
        /// <param name="data">Daten der PN als Array</param>
        public static void BuildLocalPush(IDictionary<string, object> data)
        {
            // Takes the same dictionary shape as a received push, builds its own notification for
            // the channel it names, and posts it through SendNotification.
            Context context = global::Android.App.Application.Context;

            (PushNotificationPayload payload, string body, string channel, string sound) pushData = ProcessPushData(data);
            (NotificationCompat.Builder builder, NotificationManager manager) notificationData = CreateNotificationBuilder(context, pushData.channel, pushData.sound);

            // These are the same three cases as in OnBuildNotification: a parsed payload, a Guid
            // or empty payload, or no payload key.
            if (pushData.payload != null)
            {
                (PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder) actionData = GetPushActionData(context, pushData.payload.StationId, pushData.payload.Serialized());
                SetPushData(notificationData.builder, pushData.body, pushData.channel, actionData.pendingIntent, actionData.actionBuilder, context);
            }
            else if (data.ContainsKey(PAYLOAD))
            {
                (PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder) actionData = GetPushActionData(context, data[PAYLOAD].ToString(), null);
                SetPushData(notificationData.builder, pushData.body, pushData.channel, actionData.pendingIntent, null, context);
            }
            else
            {
                SetPushData(notificationData.builder, pushData.body, pushData.channel, null, null, context);
            }

            // bis Android 8.0 gibt es die Channels noch nicht, hier wird dann der Ton separat gesetzt
            if ((int)Build.VERSION.SdkInt <= 25)
            {
                notificationData.builder.SetSound(GetNotificationUri(pushData.sound, context));
            }

            // Posting comes last, after sound and intents are on the builder, because Build
            // produces the finished notification and later builder changes don't reach it.
            SendNotification(notificationData.builder, notificationData.manager);
        }

        /// <summary>
        /// Reads payload, body, sound and channel from the dictionary, using an empty string for
        /// each missing key. Every present value must be non-null, since each is turned into text
        /// with ToString.
        /// </summary>
        static (PushNotificationPayload payload, string body, string channel, string sound) ProcessPushData(IDictionary<string, object> data)
        {
            string payloadString = string.Empty;

            if (data.ContainsKey(PAYLOAD))
            {
                payloadString = data[PAYLOAD].ToString();
            }

            PushNotificationPayload payload = null;
            // A Guid-shaped payload is treated as a plain station id and yields no payload object,
            // as does a missing one; any other string is parsed.
            if (!Guid.TryParse(payloadString, out _) && payloadString != string.Empty)
            {
                payload = new PushNotificationPayload(payloadString);
            }

            // Missing keys become empty strings: an empty sound falls to the default ringtone in
            // GetNotificationUri, and an empty channel falls to the default channel in
            // CreateNotificationBuilder.
            string body = data.ContainsKey(BODY) ? data[BODY].ToString() : string.Empty;
            string sound = data.ContainsKey(SOUND) ? data[SOUND].ToString() : string.Empty;
            string channel = data.ContainsKey(CHANNEL) ? data[CHANNEL].ToString() : string.Empty;

            return (payload, body, channel, sound);
        }

        /// <summary>
        /// Builds the tap intent to MainActivity carrying StationId and, when payloadString is
        /// given, PdfData. Only in that case is a second Plan action added, so a null payloadString
        /// returns a null action builder.
        /// </summary>
        static (PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder) GetPushActionData(Context context, string stationId, string payloadString)
        {
            Intent intent = new Intent(context, typeof(MainActivity));
            intent.PutExtra("StationId", stationId);
            intent.PutExtra("Test", "tt");

            if (payloadString != null)
            {
                intent.PutExtra("PdfData", payloadString);
            }


            // If MainActivity is already in the task, ClearTop closes the activities above it so
            // the tap returns there.
            intent.AddFlags(ActivityFlags.ClearTop);
            // Request code 0 and no differing action, so a later notification's tap intent matches
            // this one: UpdateCurrent gives it the later extras. OneShot lets it fire only once.
            PendingIntent pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            // Without payload data the Plan action has nothing to carry, so only the tap intent is
            // returned.
            if (payloadString == null)
            {
                return (pendingIntent, null);
            }

            Intent actionIntent = new Intent(context, typeof(MainActivity));
            actionIntent.PutExtra("StationId", stationId);
            actionIntent.SetAction("PdfAction");
            actionIntent.PutExtra("PdfData", payloadString);
            actionIntent.AddFlags(ActivityFlags.ClearTop);
            // Also request code 0, but the "PdfAction" action makes it a different intent from the
            // tap intent, so the two don't replace each other; a later push's action updates it.
            PendingIntent actionPendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, 0, actionIntent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            // The Plan button uses the menu_plantable drawable as its icon and launches
            // MainActivity with the PdfAction action.
            NotificationCompat.Action.Builder actionBuilder = new NotificationCompat.Action.Builder(Resource.Drawable.menu_plantable, "Plan", actionPendingIntent);

            return (pendingIntent, actionBuilder);
        }

        /// <summary>
        /// Returns a fresh builder together with the manager that SendNotification posts through.
        /// On API 26 and up, the builder is bound to the requested channel if the device has one
        /// with that id, and to defaultChannel otherwise. For example, "pagerbeeps" is used as is
        /// once CreateNotificationChannels has run, while "siren" falls back.
        /// </summary>
        static (NotificationCompat.Builder builder, NotificationManager manager) CreateNotificationBuilder(Context context, string channel, string sound)
        {
            NotificationManager manager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            NotificationCompat.Builder builder = null;
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                builder = manager.NotificationChannels.Any(c => c.Id.Equals(channel))
                ? new NotificationCompat.Builder(context, channel)
                : new NotificationCompat.Builder(context, CHANNEL_default);
            }
            else
            {
                builder = new NotificationCompat.Builder(context);
                builder.SetSound(GetNotificationUri(sound, context));
            }

            return (builder, manager);
        }

        /// <summary>
        /// Clears all of the app's notifications and posts the new one under the fixed id 0, so
        /// right after this call only this push is showing; a later call replaces it.
        /// </summary>
        static void SendNotification(NotificationCompat.Builder builder, NotificationManager manager)
        {
            manager.CancelAll();
            manager.Notify(0, builder.Build());
        }

        /// <summary>
        /// Puts title, body, icons, tap intent, priority and action onto a builder. The body goes
        /// into both the one-line text and the expanded BigTextStyle, so long messages can be read
        /// in full.
        /// </summary>
        static void SetPushData(NotificationCompat.Builder notificationBuilder, string body, string channel, PendingIntent pendingIntent, NotificationCompat.Action.Builder actionBuilder, Context context)
        {
            notificationBuilder.SetSmallIcon(Resource.Drawable.lanlalor_notification);
            notificationBuilder.SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.lanlalor_notification));

            notificationBuilder.SetContentTitle("Integral Mobile");
            notificationBuilder.SetContentText(body);
            notificationBuilder.SetAutoCancel(true);
            // The channel id set here is the given channel with "1" appended; for example,
            // "pagerbeeps" becomes "pagerbeeps1". It replaces the id the builder was created with.
            notificationBuilder.SetChannelId(channel + "1");
            notificationBuilder.SetStyle(new NotificationCompat.BigTextStyle().BigText(body));

            // A null intent leaves the builder's content intent as it was.
            if (pendingIntent != null)
            {
                notificationBuilder.SetContentIntent(pendingIntent);
            }
            
            notificationBuilder.SetPriority(NotificationCompat.PriorityMax);  // um das HUD-Popup zu bekommen
            notificationBuilder.SetVisibility(NotificationCompat.VisibilityPublic);

            if (actionBuilder != null)
            {
                notificationBuilder.AddAction(actionBuilder.Build());
            }
        }

        static Uri GetNotificationUri(string sound, Context context)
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
                    soundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                    break;
            }

            return soundUri;
        }
    }
}
