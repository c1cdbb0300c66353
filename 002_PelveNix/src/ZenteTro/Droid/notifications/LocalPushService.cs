/*
 * Shows locally raised alarm notifications: a missed-alarm notice, and a ringing incoming-call
 * notification with Accept and Decline actions. Both share the counter _messageId, which gives
 * each notification its own id and gives the missed-alarm and Accept intents their own request
 * code. The static MainActivity.IsInCall flag links them to the rest of the app: SendLocalCallPush
 * sets it, DeclineService clears it, and SendMissedCallPush posts nothing while it is set.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Core.App;
using ZenteTro.Droid.notifications;
using Plugin.PushNotification;
using Application = Android.App.Application;

namespace ZenteTro.Droid.notifications
{
    public class LocalPushService : ILocalPushService
    {
        /// <summary>
        /// The counter is incremented before each notification, so the first one gets id 1. It
        /// belongs to the instance and starts at 0 again for a new LocalPushService.
        /// </summary>
        private int _messageId;

        // Verpassten Call anzeigen
        public void SendMissedCallPush(string stationName, string alarmElement, string stationId)
        {
            // While a call notification is ringing, no missed-alarm notice is shown.
            if (MainActivity.IsInCall)
            {
                return;
            }

            _messageId++;

            var intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra("StationId", stationId);

            // The notification's id as request code and UpdateCurrent, so the tap carries this
            // notice's station and not that of an earlier intent to MainActivity.
            PendingIntent contentIntent = PendingIntent.GetActivity(Application.Context, _messageId, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            // The notice is posted on the push plugin's default channel with the default sound and
            // vibration. For example, station "Hall 2" and element "Door" give the text "Hall 2
            // alarm Door".
            var builder = new NotificationCompat.Builder(Application.Context, PushNotificationManager.DefaultNotificationChannelId)
                .SetContentIntent(contentIntent)
                .SetContentTitle("Verpasster Alarm")
                .SetContentText(stationName + " alarm " + alarmElement)
                .SetPriority(NotificationCompat.PriorityMax)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.Missed_Alarmcall))
                .SetSmallIcon(Resource.Drawable.Missed_Alarmcall)
                .SetDefaults((((int)NotificationDefaults.Sound) | ((int)NotificationDefaults.Vibrate)));

            var notification = builder.Build();

            var notificationManager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            // Using _messageId as the id lets several missed-alarm notices stand side by side.
            notificationManager?.Notify(_messageId, notification);

        }

        /// <summary>
        /// Marks a call as ringing, clears all of the app's notifications, and posts one call
        /// notification. Its full-screen intent opens CallScreenActivity, Accept opens
        /// MainActivity, and Decline broadcasts to DeclineService.
        /// </summary>
        public void SendLocalCallPush(string stationId, string stationName, string alarmElement,  int notificationType)
        {
            // The flag is set before anything is posted, so pushes built meanwhile by
            // ExtendedPushNotificationHandler no longer clear the call notification.
            MainActivity.IsInCall = true;
            _messageId++;
            
            Log.Warn("CM", "SendLocalCallPush for "+stationName+"-"+alarmElement);

            NotificationManager notificationManager = (NotificationManager) global::Android.App.Application.Context.GetSystemService(Context.NotificationService);
            notificationManager?.CancelAll();


            Intent intentActivate = new Intent(Application.Context, typeof(CallScreenActivity));
            intentActivate.PutExtra("stationId", stationId);
            intentActivate.PutExtra("stationName", stationName);
            intentActivate.PutExtra("alarmElement", alarmElement);
            intentActivate.PutExtra("messageType", notificationType);
            intentActivate.PutExtra("notificationId", _messageId);

            // The full-screen intent always uses request code 0, so UpdateCurrent gives a pending
            // one this call's extras. It is Mutable, unlike the other intents here.
            PendingIntent pendingIntentActivate = PendingIntent.GetActivity(Application.Context, 0, intentActivate, PendingIntentFlags.UpdateCurrent|PendingIntentFlags.Mutable);

            var intent = new Intent(Application.Context, typeof(MainActivity));
            intent.PutExtra("StationId", stationId);
            intent.PutExtra("stationName", stationName);
            intent.PutExtra("alarmElement", alarmElement);
            intent.PutExtra("messageType", notificationType);
            intent.PutExtra("notificationId", _messageId);

            // As for the missed-alarm notice: Accept carries this call's extras, not those of a push.
            PendingIntent contentIntent = PendingIntent.GetActivity(Application.Context, _messageId, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            Intent intentCancel = new Intent(Application.Context, typeof(DeclineService));
            intentCancel.PutExtra("notificationId", _messageId);

            // The broadcast carries the id of this notification (UpdateCurrent puts it into an
            // earlier call's unused one), so Decline can cancel exactly this one.
            PendingIntent pendingIntentCancel = PendingIntent.GetBroadcast(Application.Context, 0, intentCancel, PendingIntentFlags.OneShot|PendingIntentFlags.UpdateCurrent|PendingIntentFlags.Immutable);

            // The call rings for at most 60000 ms, one minute, before SetTimeoutAfter removes the
            // notification.
            var builder = new NotificationCompat.Builder(Application.Context, "call2")
                .SetSmallIcon(Resource.Drawable.Missed_Alarmcall)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.Missed_Alarmcall))
                .SetContentTitle("Integral Mobile")
                .SetAutoCancel(true)  // immer den PG_Screen oeffnen ->  kein API31-Fehler
                .SetContentText(alarmElement)
                .SetVisibility(NotificationCompat.VisibilityPublic)
                .SetPriority(NotificationCompat.PriorityMax)
                .SetCategory("call")  // ab Android 6 notwendig
                .SetFullScreenIntent(pendingIntentActivate, true)
                .SetTimeoutAfter(60000)
                .AddAction(Resource.Drawable.Accept_button, "Annehmen", contentIntent) // Annehmen
                .AddAction(Resource.Drawable.Decline_button, "Ablehnen", pendingIntentCancel); // Ablehnen

            var notification = builder.Build();
            // Adding Insistent makes the sound repeat until the notification is touched or
            // cancelled; the auto-cancel that Build set stays.
            notification.Flags |= NotificationFlags.Insistent;

            // The notification is posted under this call's id, the same id that the Decline
            // broadcast and the call screen intents carry.
            notificationManager?.Notify(_messageId, notification);
        }
        /// <summary>
        /// Maps the numeric notification type to its German label; for example, 3 gives "Wartung".
        /// Values outside 0 to 6, negatives included, give "unbekannt".
        /// </summary>
        public static string GetNotificationTypeText(int notificationType)
        {
            switch (notificationType)
            {
                case 0:
                    return "Alarm";
                case 1:
                    return "Störung";
                case 2:
                    return "Sabotage";
                case 3:
                    return "Wartung";
                case 4:
                    return "Verbindungsstatus änderung";
                case 5:
                    return "Schaltvorgang";
                case 6:
                    return "Revision";
                default:
                    return "unbekannt";
            }
        }
    }
}
