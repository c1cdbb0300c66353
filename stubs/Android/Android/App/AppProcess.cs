// Part of the Android stand-in: the app's process, started when its Application is created. It
// holds what Android keeps per process: the package (from the AndroidManifest.xml deployed beside
// the program), resources, system services, preferences, the activity stack; and the pending intents
// given out, which Android's system keeps (here for the process's run).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    internal sealed class AppProcess
    {
        private static readonly XNamespace s_android = "http://schemas.android.com/apk/res/android";

        private readonly Dictionary<string, Java.Lang.Object> _services;
        private readonly Dictionary<string, SharedPreferences> _preferences = new Dictionary<string, SharedPreferences>();

        private AppProcess(Application application)
        {
            XElement manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            string launcher = manifest.Descendants("activity")
                .Where(a => a.Descendants("category").Any(c => (string)c.Attribute(s_android + "name") == "android.intent.category.LAUNCHER"))
                .Select(a => (string)a.Attribute(s_android + "name"))
                .FirstOrDefault();
            PackageManager = new PackageManager(launcher == null ? null : application.GetType().Assembly.GetType(launcher));
            Resources = new Resources(application.GetType().Assembly);
            _services = new Dictionary<string, Java.Lang.Object>
            {
                { Context.NotificationService, new NotificationManager() },
                { Context.PowerService, new PowerManager() },
                { Context.KeyguardService, new KeyguardManager() }
            };
        }

        internal static AppProcess Current { get; private set; }

        internal string PackageName { get; }

        internal Resources Resources { get; }

        internal AssetManager Assets { get; } = new AssetManager();

        internal PackageManager PackageManager { get; }

        internal ActivityStack Activities { get; } = new ActivityStack();

        internal List<PendingIntent> PendingIntents { get; } = new List<PendingIntent>();

        internal List<Application.IActivityLifecycleCallbacks> LifecycleCallbacks { get; } = new List<Application.IActivityLifecycleCallbacks>();

        internal static void Start(Application application)
        {
            HostSettings.StartProcess();
            Current = new AppProcess(application);
            HostLog.Write("ActivityManager", $"Start proc {Current.PackageName} ({application.GetType().FullName}), data folder {HostSettings.DataDir}");
        }

        internal Java.Lang.Object GetSystemService(string name)
        {
            // Only the notification, power and keyguard services exist here, so any other name,
            // such as the activity or alarm service, gives null, where Android returns its
            // manager.
            return _services.TryGetValue(name, out Java.Lang.Object service) ? service : null;
        }

        internal ISharedPreferences GetSharedPreferences(string name)
        {
            lock (_preferences)
            {
                if (!_preferences.TryGetValue(name, out SharedPreferences preferences))
                {
                    preferences = new SharedPreferences(Path.Combine(HostSettings.DataDir, "shared_prefs", name + ".xml"));
                    _preferences[name] = preferences;
                }

                return preferences;
            }
        }

        internal void ForEachCallback(Action<Application.IActivityLifecycleCallbacks> call)
        {
            foreach (Application.IActivityLifecycleCallbacks callback in LifecycleCallbacks.ToList())
            {
                call(callback);
            }
        }
    }
}
