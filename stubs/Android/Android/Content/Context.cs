// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: the app's handle on the
// "device" (system services, preferences, resources, starting activities).
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string KeyguardService = "keyguard";

        public string PackageName => AppProcess.Current.PackageName;

        public Resources Resources => AppProcess.Current.Resources;

        public AssetManager Assets => AppProcess.Current.Assets;

        public PackageManager PackageManager => AppProcess.Current.PackageManager;

        /// <summary>
        /// Hands out the process's managers: "notification", "power" and "keyguard".
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            return AppProcess.Current.GetSystemService(name);
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return AppProcess.Current.GetSharedPreferences(name);
        }

        /// <summary>
        /// Starts the activity class that the intent names, on the main thread.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            AppProcess.Current.Activities.StartActivity(intent);
        }

        /// <summary>
        /// This device has granted every permission.
        /// </summary>
        public Permission CheckSelfPermission(string permission)
        {
            return Permission.Granted;
        }
    }

    public class ContextWrapper : Context
    {
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public static class ContentResolver
    {
        public const string SchemeAndroidResource = "android.resource";
    }
}
