/*
 * Broadcast receiver behind the Decline action of an incoming-call notification: it clears the
 * app-wide in-call flag and, when the broadcast names a notification id, cancels that
 * notification.
 */
using System;
using Android.App;
using Android.Content;
using Application = Android.App.Application;

namespace ZenteTro.Droid.notifications
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class DeclineService : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // The flag is reset first, so it clears even when the intent carries no id.
            MainActivity.IsInCall = false;
            if (intent.HasExtra("notificationId"))
            {
                Console.WriteLine("Cancel Notification in DeclineService");
                int notificationId = intent.GetIntExtra("notificationId", -1);

                NotificationManager notificationManager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(Context.NotificationService);
                notificationManager?.Cancel(notificationId);
            }
        }
    }
}
