// Stand-in for Mono.Android's Android.App.ActivityManager and KeyguardManager.
namespace Android.App
{
    public enum Importance
    {
        Foreground = 100,
        Visible = 200,
        Cached = 400
    }

    public sealed class ActivityManager : Java.Lang.Object
    {
        /// <summary>
        /// The process is in the foreground while one of its activities is resumed.
        /// </summary>
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            outState.Importance = AppProcess.Current.Activities.HasResumedActivity ? Importance.Foreground : Importance.Cached;
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
        }
    }

    public sealed class KeyguardManager : Java.Lang.Object
    {
        internal KeyguardManager()
        {
        }

        public void RequestDismissKeyguard(Activity activity, KeyguardDismissCallback callback)
        {
            // This only logs: the callback is never called, where Android reports through it
            // whether the lock screen was dismissed.
            HostLog.Write("KeyguardManager", $"{activity.GetType().Name} asks to dismiss the lock screen");
        }

        public abstract class KeyguardDismissCallback : Java.Lang.Object
        {
        }
    }
}
