// Stand-in for Mono.Android's Android.App notifications: Notification, NotificationChannel,
// NotificationManager (keeps the channels and the posted notifications, writes each change to the
// console) and PendingIntent (starts the activity or sends the broadcast it holds; one asked for again
// is the one given before, as on Android).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Service.Notification;

namespace Android.App
{
    [Flags]
    public enum NotificationFlags
    {
        Insistent = 4,
        AutoCancel = 16
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
        Max = 5
    }

    public enum NotificationVisibility
    {
        Public = 1
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x2000000,
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000,
        OneShot = 0x40000000
    }

    public sealed class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public const string ExtraBigText = "android.bigText";

        public NotificationFlags Flags { get; set; }

        public string ChannelId { get; internal set; }

        public PendingIntent ContentIntent { get; set; }

        public PendingIntent FullScreenIntent { get; set; }

        public Action[] Actions { get; internal set; }

        public Bundle Extras { get; } = new Bundle();

        internal Android.Net.Uri Sound { get; set; }

        internal long TimeoutAfter { get; set; }

        public sealed class Action : Java.Lang.Object
        {
            internal Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
            Sound = Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public Android.Net.Uri Sound { get; private set; }

        public bool ShouldVibrate { get; private set; }

        public bool ShouldShowLights { get; private set; }

        public bool CanBypassDnd { get; private set; }

        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes)
        {
            // The audio attributes are dropped here; Android keeps them with the channel's sound.
            Sound = sound;
        }

        public void EnableVibration(bool vibration)
        {
            ShouldVibrate = vibration;
        }

        public void EnableLights(bool lights)
        {
            ShouldShowLights = lights;
        }

        public void SetBypassDnd(bool bypassDnd)
        {
            CanBypassDnd = bypassDnd;
        }

        public override string ToString()
        {
            return $"{Id} \"{Name}\" importance {Importance}, sound {Sound}{(ShouldVibrate ? ", vibrates" : "")}{(CanBypassDnd ? ", bypasses do-not-disturb" : "")}";
        }
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        private readonly object _lock = new object();
        private readonly List<NotificationChannel> _channels = new List<NotificationChannel>();
        private readonly List<StatusBarNotification> _posted = new List<StatusBarNotification>();

        internal NotificationManager()
        {
        }

        public IList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (_lock)
                {
                    return _channels.ToList();
                }
            }
        }

        /// <summary>
        /// A channel that exists keeps its settings, as on Android.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_lock)
            {
                // Nothing of an existing channel changes here, not even its name; Android does
                // update the name and description of a channel that is created again.
                if (_channels.Any(c => c.Id == channel.Id))
                {
                    return;
                }

                _channels.Add(channel);
            }

            HostLog.Write("NotificationManager", $"channel created: {channel}");
        }

        public void DeleteNotificationChannel(string channelId)
        {
            lock (_lock)
            {
                if (_channels.RemoveAll(c => c.Id == channelId) == 0)
                {
                    return;
                }
            }

            HostLog.Write("NotificationManager", $"channel deleted: {channelId}");
        }

        /// <summary>
        /// Posts (or replaces) the notification with this id. From API 26 on, one for a channel that
        /// does not exist is dropped. A full-screen intent is sent at once, as for a call on a locked
        /// phone; a timeout cancels the notification when it runs out.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            NotificationChannel channel;
            lock (_lock)
            {
                channel = _channels.FirstOrDefault(c => c.Id == notification.ChannelId);
                if (channel == null && HostSettings.SdkInt >= 26)
                {
                    HostLog.Write('E', "NotificationService", $"No Channel found for channelId={notification.ChannelId}, id={id}: not posted");
                    return;
                }

                _posted.RemoveAll(n => n.Id == id);
                _posted.Add(new StatusBarNotification(id, notification));
            }

            string actions = string.Join(", ", (notification.Actions ?? new Notification.Action[0]).Select(a => a.Title));
            HostLog.Write("NotificationManager", $"NOTIFY id={id} channel={notification.ChannelId} \"{notification.Extras.GetString(Notification.ExtraTitle)}\": "
                + $"{notification.Extras.GetString(Notification.ExtraText)} [actions: {actions}] flags {notification.Flags}; "
                + $"alerts with {(channel != null && HostSettings.SdkInt >= 26 ? channel.Sound : notification.Sound)}");

            if (notification.FullScreenIntent != null)
            {
                HostLog.Write("NotificationManager", $"id={id}: full-screen intent sent");
                notification.FullScreenIntent.Send();
            }

            if (notification.TimeoutAfter > 0)
            {
                new Handler(Looper.MainLooper).PostDelayed(() =>
                {
                    bool still;
                    lock (_lock)
                    {
                        still = _posted.Any(n => n.Id == id && n.Notification == notification);
                    }

                    if (still)
                    {
                        HostLog.Write("NotificationManager", $"id={id}: timed out");
                        Cancel(id);
                    }
                }, notification.TimeoutAfter);
            }
        }

        public void Cancel(int id)
        {
            lock (_lock)
            {
                if (_posted.RemoveAll(n => n.Id == id) == 0)
                {
                    return;
                }
            }

            HostLog.Write("NotificationManager", $"CANCEL id={id}");
        }

        public void CancelAll()
        {
            lock (_lock)
            {
                if (_posted.Count == 0)
                {
                    return;
                }

                _posted.Clear();
            }

            HostLog.Write("NotificationManager", "CANCEL ALL");
        }

        /// <summary>
        /// The notifications in the shade, oldest first.
        /// </summary>
        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (_lock)
            {
                return _posted.ToArray();
            }
        }
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly bool _broadcast;
        private readonly int _requestCode;
        private readonly PendingIntentFlags _flags;
        private readonly bool _oneShot;
        private Intent _intent;
        private bool _sent;

        private PendingIntent(Intent intent, bool broadcast, int requestCode, PendingIntentFlags flags)
        {
            _intent = intent;
            _broadcast = broadcast;
            _requestCode = requestCode;
            _flags = flags;
            _oneShot = flags.HasFlag(PendingIntentFlags.OneShot);
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(intent, false, requestCode, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(intent, true, requestCode, flags);
        }

        /// <summary>
        /// As on Android, one given before for the same kind, request code, flags and intent (its
        /// class and action; extras do not count) and not yet used up is given again, with its old
        /// extras; UpdateCurrent gives it the new intent (on Android, the new intent's extras).
        /// Android keeps it while it is referenced; here it is kept for the app's run.
        /// </summary>
        private static PendingIntent Get(Intent intent, bool broadcast, int requestCode, PendingIntentFlags flags)
        {
            List<PendingIntent> held = AppProcess.Current.PendingIntents;
            lock (held)
            {
                PendingIntentFlags key = flags & ~PendingIntentFlags.UpdateCurrent;
                // Only class and action are compared; Android's match also takes the intent's
                // data, type, package and categories.
                PendingIntent pending = held.FirstOrDefault(p => p._broadcast == broadcast && p._requestCode == requestCode && p._flags == key
                    && p._intent.Component == intent.Component && p._intent.Action == intent.Action);
                if (pending == null)
                {
                    pending = new PendingIntent(intent, broadcast, requestCode, key);
                    held.Add(pending);
                }
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                {
                    pending._intent = intent;
                }

                return pending;
            }
        }

        /// <summary>
        /// Starts the activity or sends the broadcast; a one-shot intent does so only once, and is
        /// then not given again.
        /// </summary>
        public void Send()
        {
            if (_oneShot && _sent)
            {
                // A repeated Send of a one-shot intent only logs a warning here; Android throws a
                // CanceledException for it.
                HostLog.Write('W', "ActivityManager", $"one-shot pending intent already sent: {_intent}");
                return;
            }

            _sent = true;
            if (_oneShot)
            {
                List<PendingIntent> held = AppProcess.Current.PendingIntents;
                lock (held)
                {
                    held.Remove(this);
                }
            }

            if (_broadcast)
            {
                AppProcess.Current.Activities.SendBroadcast(_intent);
            }
            else
            {
                AppProcess.Current.Activities.StartActivity(_intent);
            }
        }
    }
}

namespace Android.Service.Notification
{
    public sealed class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }

        public Android.App.Notification Notification { get; }
    }
}
