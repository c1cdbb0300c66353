// Stand-in for Plugin.Permissions: the activity hands it the results of permission requests. The app
// makes no request through the plugin, so there is none for a result to complete.
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
