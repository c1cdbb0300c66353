// Stand-in for Xamarin.Essentials' DeviceInfo. The device that this program plays is the Android
// device that 002 runs on.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform
        {
            get { return DevicePlatform.Android; }
        }
    }
}
