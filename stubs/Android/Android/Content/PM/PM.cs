// Stand-in for Mono.Android's Android.Content.PM: the enums 002 names and the package manager's
// launch intent, read from the app's AndroidManifest.xml.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1
    }

    public sealed class PackageManager : Java.Lang.Object
    {
        private readonly Type _launcherActivity;

        internal PackageManager(Type launcherActivity)
        {
            _launcherActivity = launcherActivity;
        }

        /// <summary>
        /// An intent for the first activity that the manifest lists as a launcher.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            return _launcherActivity == null ? null : new Intent { Component = _launcherActivity };
        }
    }
}
