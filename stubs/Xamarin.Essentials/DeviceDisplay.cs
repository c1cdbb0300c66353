// Stand-in for Xamarin.Essentials' DeviceDisplay: the device's display, the same one that the
// XLabs stand-in's AndroidDevice has (its scale is the density).
using XLabs.Platform.Device;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var display = AndroidDevice.CurrentDevice.Display;
                return new DisplayInfo(display.Width, display.Height, display.Scale);
            }
        }
    }
}
