// Stand-in for Mono.Android's Android.App.Application, Service and the manifest attributes. Creating
// the Application starts the app's process (AppProcess).
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Application s_context;

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            s_context = this;
            AppProcess.Start(this);
        }

        public static Context Context => s_context;

        public virtual void OnCreate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            AppProcess.Current.LifecycleCallbacks.Add(callback);
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivityDestroyed(Activity activity);
        }
    }

    /// <summary>
    /// This class is empty here, whereas Android's Service is abstract, each subclass must override
    /// OnBind, and it has lifecycle methods that are missing here.
    /// </summary>
    public class Service : ContextWrapper
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public string Icon { get; set; }

        public bool MainLauncher { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }

        public bool ShowForAllUsers { get; set; }

        public bool ShowWhenLocked { get; set; }

        public bool TurnScreenOn { get; set; }

        public bool NoHistory { get; set; }
    }
}
