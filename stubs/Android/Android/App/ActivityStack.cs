// Part of the Android stand-in: the activity manager of the app's one task. It starts the activity
// class an intent names (launch modes and flags as Android reads them), finishes activities and
// delivers broadcasts, always on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    internal sealed class ActivityStack
    {
        private readonly List<Activity> _activities = new List<Activity>();

        internal bool HasResumedActivity => _activities.Any(a => a.State == ActivityState.Resumed);

        internal void Post(Action action)
        {
            new Handler(Looper.MainLooper).Post(action);
        }

        internal void StartActivity(Intent intent)
        {
            Post(() => Launch(intent));
        }

        internal void Finish(Activity activity)
        {
            Post(() => Remove(activity));
        }

        internal void SendBroadcast(Intent intent)
        {
            Post(() =>
            {
                HostLog.Write("ActivityManager", $"BROADCAST {intent}");
                // Only the receiver class the intent names is created, a new one for each
                // broadcast; Android can also find receivers by the intent's action.
                var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.Component);
                receiver.OnReceive(Application.Context, intent);
            });
        }

        private void Launch(Intent intent)
        {
            Type type = intent.Component;
            LaunchMode mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
            // SingleInstance acts here like SingleTop within the one task, while Android gives
            // such an activity a task of its own; of the intent flags, only SingleTop and ClearTop
            // are read.
            bool singleTop = mode != LaunchMode.Multiple || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            bool clearTop = mode == LaunchMode.SingleTask || intent.Flags.HasFlag(ActivityFlags.ClearTop);
            Activity top = _activities.LastOrDefault();
            Activity existing = _activities.LastOrDefault(a => a.GetType() == type);
            HostLog.Write("ActivityManager", $"START {intent}");

            if (existing != null && (clearTop || (singleTop && existing == top)))
            {
                Pause(top);
                foreach (Activity above in _activities.Skip(_activities.IndexOf(existing) + 1).Reverse().ToList())
                {
                    Destroy(above);
                }

                if (singleTop)
                {
                    HostLog.Write("ActivityManager", $"{type.Name}: new intent to the running activity");
                    if (existing.State == ActivityState.Stopped)
                    {
                        existing.PerformStart();
                    }

                    existing.PerformNewIntent(intent);
                    Resume(existing);
                    return;
                }

                Destroy(existing);
                top = _activities.LastOrDefault();
            }

            Pause(top);
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            _activities.Add(activity);
            activity.PerformCreate();
            activity.PerformStart();
            activity.PerformResume();
            HostLog.Write("ActivityManager", $"Displayed {type.FullName}");

            if (top != null && _activities.Contains(top))
            {
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    Destroy(top);
                }
                else
                {
                    Stop(top);
                }
            }
        }

        private void Remove(Activity activity)
        {
            if (!_activities.Contains(activity))
            {
                return;
            }

            HostLog.Write("ActivityManager", $"FINISH {activity.GetType().FullName}");
            Pause(activity);
            _activities.Remove(activity);
            Activity next = _activities.LastOrDefault();
            if (next != null)
            {
                Resume(next);
            }

            Destroy(activity);
        }

        private static void Pause(Activity activity)
        {
            if (activity?.State == ActivityState.Resumed)
            {
                activity.PerformPause();
            }
        }

        private static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity.State == ActivityState.Started || activity.State == ActivityState.Paused)
            {
                activity.PerformStop();
            }
        }

        private void Destroy(Activity activity)
        {
            Stop(activity);
            _activities.Remove(activity);
            activity.PerformDestroy();
        }

        private static void Resume(Activity activity)
        {
            if (activity.State == ActivityState.Stopped)
            {
                activity.PerformStart();
            }

            if (activity.State != ActivityState.Resumed)
            {
                activity.PerformResume();
            }
        }
    }
}
