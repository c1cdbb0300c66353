// Stand-in for Xamarin.Essentials' DevicePlatform: the platform that the app tests for.
namespace Xamarin.Essentials
{
    public sealed class DevicePlatform
    {
        private DevicePlatform()
        {
        }

        public static DevicePlatform Android { get; } = new DevicePlatform();
    }
}
