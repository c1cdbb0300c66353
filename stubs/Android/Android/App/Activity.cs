// Stand-in for Mono.Android's Android.App.Activity: a screen of the app, taken through its lifecycle
// on the main thread by the process's activity stack (ActivityStack).
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        private ScreenOrientation _requestedOrientation;

        internal ActivityState State { get; set; }

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public ScreenOrientation RequestedOrientation
        {
            get => _requestedOrientation;
            set
            {
                _requestedOrientation = value;
                HostLog.Write("ActivityManager", $"{GetType().Name}: orientation locked to {value}");
            }
        }

        public void SetContentView(int layoutResID)
        {
            Window.DecorView = LayoutInflater.Inflate(this, layoutResID);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView?.FindViewById<T>(id);
        }

        public void SetShowWhenLocked(bool showWhenLocked)
        {
            // This only logs here, as does SetTurnScreenOn; on Android they change how the window
            // shows over the lock screen.
            HostLog.Write("WindowManager", $"{GetType().Name}: show when locked {showWhenLocked}");
        }

        public void SetTurnScreenOn(bool turnScreenOn)
        {
            HostLog.Write("WindowManager", $"{GetType().Name}: turns the screen on {turnScreenOn}");
        }

        /// <summary>
        /// Every permission is granted: the result comes back on the main thread at once.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Android asks the user for dangerous permissions and may report Denied; here no
            // dialog is shown and the granted result is posted to the main thread.
            var results = permissions.Select(p => Permission.Granted).ToArray();
            HostLog.Write("PermissionController", $"request {requestCode} [{string.Join(", ", permissions)}]: granted");
            AppProcess.Current.Activities.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void Finish()
        {
            AppProcess.Current.Activities.Finish(this);
        }

        /// <summary>
        /// The device's back button: the activity finishes.
        /// </summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        internal void PerformCreate()
        {
            State = ActivityState.Created;
            // savedInstanceState is always null here because no state is saved or restored;
            // Android passes the saved Bundle when it recreates an activity.
            OnCreate(null);
            AppProcess.Current.ForEachCallback(c => c.OnActivityCreated(this, null));
        }

        internal void PerformNewIntent(Intent intent)
        {
            OnNewIntent(intent);
        }

        internal void PerformStart()
        {
            if (State == ActivityState.Stopped)
            {
                OnRestart();
            }

            OnStart();
            State = ActivityState.Started;
            AppProcess.Current.ForEachCallback(c => c.OnActivityStarted(this));
        }

        internal void PerformResume()
        {
            OnResume();
            State = ActivityState.Resumed;
            AppProcess.Current.ForEachCallback(c => c.OnActivityResumed(this));
        }

        internal void PerformPause()
        {
            OnPause();
            State = ActivityState.Paused;
            AppProcess.Current.ForEachCallback(c => c.OnActivityPaused(this));
        }

        internal void PerformStop()
        {
            OnStop();
            State = ActivityState.Stopped;
            AppProcess.Current.ForEachCallback(c => c.OnActivityStopped(this));
        }

        internal void PerformDestroy()
        {
            OnDestroy();
            State = ActivityState.Destroyed;
            AppProcess.Current.ForEachCallback(c => c.OnActivityDestroyed(this));
        }
    }

    internal enum ActivityState
    {
        Initialized,
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed
    }
}
