// Stand-in for Plugin.CurrentActivity: keeps the app's current activity by following the activity
// lifecycle, and the application context.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        Context AppContext { get; }

        void Init(Application application);

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    internal sealed class CurrentActivityImplementation : ICurrentActivity, Application.IActivityLifecycleCallbacks
    {
        public Activity Activity { get; set; }

        public Context AppContext => Application.Context;

        /// <summary>
        /// Registers on every call, unlike the plugin, which registers its listener only once.
        /// </summary>
        public void Init(Application application)
        {
            application.RegisterActivityLifecycleCallbacks(this);
        }

        /// <summary>
        /// Only sets Activity, unlike the plugin, which also registers the lifecycle callbacks
        /// through the activity's application.
        /// </summary>
        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            Activity = activity;
        }

        public void OnActivityResumed(Activity activity)
        {
            Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
            if (Activity == activity)
            {
                Activity = null;
            }
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
