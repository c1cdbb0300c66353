// Stand-in for the AndroidX libraries (AppCompat, Core's NotificationCompat) and the old support
// library's Android.Support.V7.App.AppCompatActivity, kept in the Mono.Android stand-in.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityMax = 2;
        public const int VisibilityPublic = 1;

        public abstract class Style : Java.Lang.Object
        {
            internal string BigTextValue { get; set; }
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string cs)
            {
                BigTextValue = cs;
                return this;
            }
        }

        public class Action : Java.Lang.Object
        {
            private Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            internal int Icon { get; }

            internal string Title { get; }

            internal PendingIntent ActionIntent { get; }

            public class Builder : Java.Lang.Object
            {
                private readonly int _icon;
                private readonly string _title;
                private readonly PendingIntent _intent;

                public Builder(int icon, string title, PendingIntent intent)
                {
                    _icon = icon;
                    _title = title;
                    _intent = intent;
                }

                public Action Build()
                {
                    return new Action(_icon, _title, _intent);
                }
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly List<Notification.Action> _actions = new List<Notification.Action>();
            private string _channelId;
            private string _title;
            private string _text;
            private Style _style;
            private bool _autoCancel;
            private PendingIntent _contentIntent;
            private PendingIntent _fullScreenIntent;
            private Android.Net.Uri _sound;
            private long _timeoutAfter;

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                _channelId = channelId;
            }

            public Builder SetChannelId(string channelId)
            {
                _channelId = channelId;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                _sound = sound;
                return this;
            }

            /// <summary>
            /// Ignored, like the large icon, priority, visibility, defaults and category below:
            /// Build keeps none of them, while AndroidX puts each on the notification.
            /// </summary>
            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text = text;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _autoCancel = autoCancel;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                _style = style;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _contentIntent = intent;
                return this;
            }

            /// <summary>
            /// highPriority is ignored.
            /// </summary>
            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority)
            {
                _fullScreenIntent = intent;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                return this;
            }

            public Builder SetVisibility(int visibility)
            {
                return this;
            }

            public Builder SetDefaults(int defaults)
            {
                return this;
            }

            public Builder SetCategory(string category)
            {
                return this;
            }

            public Builder SetTimeoutAfter(long durationMs)
            {
                _timeoutAfter = durationMs;
                return this;
            }

            public Builder AddAction(Action action)
            {
                _actions.Add(new Notification.Action(action.Icon, action.Title, action.ActionIntent));
                return this;
            }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                _actions.Add(new Notification.Action(icon, title, intent));
                return this;
            }

            public Notification Build()
            {
                var notification = new Notification
                {
                    ChannelId = _channelId,
                    ContentIntent = _contentIntent,
                    FullScreenIntent = _fullScreenIntent,
                    Actions = _actions.ToArray(),
                    Flags = _autoCancel ? NotificationFlags.AutoCancel : 0,
                    Sound = _sound,
                    TimeoutAfter = _timeoutAfter
                };
                notification.Extras.PutString(Notification.ExtraTitle, _title);
                notification.Extras.PutString(Notification.ExtraText, _text);
                notification.Extras.PutString(Notification.ExtraBigText, _style?.BigTextValue);
                return notification;
            }
        }
    }
}
