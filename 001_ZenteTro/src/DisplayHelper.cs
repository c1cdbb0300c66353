/*
 * Extension methods on an XLabs device report display dimensions. Each method passes raw values
 * through ConvertToTrueResolution, which divides them by the display scale on iOS and returns them
 * unchanged on other platforms.
 */
using XLabs.Enums;
using XLabs.Platform.Device;
using Xamarin.Forms;

namespace ZenteTro
{
    public static class DisplayHelper
    {
        public static int GetLongestDisplaySide(this IDevice device)
        {            
            int longestSide = device.Display.Height > device.Display.Width ? device.Display.Height : device.Display.Width;
            return ConvertToTrueResolution(device, longestSide);
        }

        /// <summary>
        /// Returns the side lying along the current vertical axis: the shorter side in landscape
        /// and the longer one otherwise. For example, 1080 by 1920 gives 1080 in landscape and 1920
        /// in portrait.
        /// </summary>
        public static int GetYLength(this IDevice device)
        {
            int height = GetDisplayHeight(device);
            int width = GetDisplayWidth(device);

            if (device.Orientation == Orientation.Landscape)
                return height <= width ? height : width;
            else
                return height <= width ? width : height;
        }

        public static int GetDisplayWidth(this IDevice device)
        {            
            return ConvertToTrueResolution(device, device.Display.Width);
        }

        public static int GetDisplayHeight(this IDevice device)
        {                                    
            return ConvertToTrueResolution(device, device.Display.Height);
        }

        private static int ConvertToTrueResolution(this IDevice device, int value)
        {            
            if (Device.RuntimePlatform == Device.iOS)
            {
                // The integer cast truncates, so a value of 1334 at scale 2 gives 667.
                return (int)(value / device.Display.Scale);
            }

            return value;
        }
    }
}
