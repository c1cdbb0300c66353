// Stand-in for XLabs.Platform's display of an Android device: the display of the Android
// stand-in (its DisplayMetrics, from the setting ZENTETRO_DISPLAY). As on Android, the scale is
// the density, the dpi divided by 160.
using Android.Util;

namespace XLabs.Platform.Device
{
    public class Display : IDisplay
    {
        public Display(DisplayMetrics metrics)
        {
            Width = metrics.WidthPixels;
            Height = metrics.HeightPixels;
            Scale = metrics.Density;
            Xdpi = metrics.Density * 160;
            Ydpi = Xdpi;
        }

        public int Width { get; }

        public int Height { get; }

        public double Scale { get; }

        public double Xdpi { get; }

        public double Ydpi { get; }
    }
}
