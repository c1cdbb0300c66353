// Stand-in for Plugin.PushNotification (Android): the push token, the received-push and token events,
// and the notification handler. A push arrives from outside through PushNotificationManager.Deliver,
// the one way in, as Firebase delivers a data message: the plugin raises OnNotificationReceived and
// hands the data to the handler, which builds and posts the notification.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Firebase.Iid;

namespace Plugin.PushNotification
{
    public delegate void PushNotificationTokenEventHandler(object source, PushNotificationTokenEventArgs e);

    public delegate void PushNotificationDataEventHandler(object source, PushNotificationDataEventArgs e);

    public class PushNotificationTokenEventArgs : EventArgs
    {
        public PushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class PushNotificationDataEventArgs : EventArgs
    {
        public PushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data;
        }

        public IDictionary<string, object> Data { get; }
    }

    public interface IPushNotification
    {
        string Token { get; }

        event PushNotificationTokenEventHandler OnTokenRefresh;

        event PushNotificationDataEventHandler OnNotificationReceived;
    }

    public interface IPushNotificationHandler
    {
        void OnReceived(IDictionary<string, object> parameters);
    }

    public static class CrossPushNotification
    {
        public static IPushNotification Current => PushNotificationManager.Instance;
    }

    public class PushNotificationManager : IPushNotification
    {
        private static IPushNotificationHandler s_handler;

        internal static PushNotificationManager Instance { get; } = new PushNotificationManager();

        public static string DefaultNotificationChannelId { get; set; } = "PushNotificationChannel";

        /// <summary>
        /// The Firebase token; it is a setting and does not change while the program runs.
        /// </summary>
        public string Token => FirebaseInstanceId.Instance.Token;

        public event PushNotificationTokenEventHandler OnTokenRefresh;

        public event PushNotificationDataEventHandler OnNotificationReceived;

        /// <summary>
        /// Keeps the handler and, from API 26 on, creates the plugin's default channel.
        /// </summary>
        public static void Initialize(Context context, IPushNotificationHandler pushNotificationHandler, bool resetToken)
        {
            s_handler = pushNotificationHandler;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                var manager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                manager.CreateNotificationChannel(new NotificationChannel(DefaultNotificationChannelId, "General", NotificationImportance.Default));
            }
        }

        /// <summary>
        /// Would report a tap on one of the plugin's notifications; the app listens to no such event.
        /// </summary>
        public static void ProcessIntent(Activity activity, Intent intent, bool enableDelayedResponse = true)
        {
        }

        /// <summary>
        /// The way in: a data message from Firebase, delivered on the calling thread as Firebase
        /// delivers on its own.
        /// </summary>
        public static void Deliver(IDictionary<string, string> data)
        {
            IDictionary<string, object> parameters = data.ToDictionary(p => p.Key, p => (object)p.Value);
            Console.WriteLine($"I/PushNotification: received {string.Join(", ", data.Select(p => p.Key + "=" + p.Value))}");
            Instance.OnNotificationReceived?.Invoke(Instance, new PushNotificationDataEventArgs(parameters));
            s_handler?.OnReceived(parameters);
        }
    }

    public class DefaultPushNotificationHandler : IPushNotificationHandler
    {
        /// <summary>
        /// Builds the notification on the default channel, with title and body from the data and a
        /// tap that opens the app's launcher activity with the data as extras, lets the subclass add
        /// to it, and posts it (under the data's id, else 0).
        /// </summary>
        public virtual void OnReceived(IDictionary<string, object> parameters)
        {
            Context context = Application.Context;
            Intent intent = context.PackageManager.GetLaunchIntentForPackage(context.PackageName);
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
                intent.PutExtra(parameter.Key, parameter.Value?.ToString());
            }

            var builder = new NotificationCompat.Builder(context, PushNotificationManager.DefaultNotificationChannelId)
                .SetContentTitle(parameters.TryGetValue("title", out object title) ? title?.ToString() : null)
                .SetContentText(parameters.TryGetValue("body", out object body) ? body?.ToString() : null)
                .SetAutoCancel(true)
                .SetContentIntent(PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable));
            OnBuildNotification(builder, parameters);

            int id = parameters.TryGetValue("id", out object value) && int.TryParse(value?.ToString(), out int parsed) ? parsed : 0;
            ((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(id, builder.Build());
        }

        public virtual void OnBuildNotification(NotificationCompat.Builder notificationBuilder, IDictionary<string, object> parameters)
        {
        }
    }
}
