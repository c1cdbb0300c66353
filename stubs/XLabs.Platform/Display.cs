// Stand-in for XLabs.Platform's display of an Android device. Its values come from one setting,
// the environment variable ZENTETRO_DISPLAY, written WIDTHxHEIGHT@DPI in pixels and dots per inch
// (for example 1080x1920@420); without it the display is that of a common phone, 1080 x 1920 at
// 420 dpi. As on Android, the scale is the dpi divided by 160.
using System;
using System.Globalization;

namespace XLabs.Platform.Device
{
    public class Display : IDisplay
    {
        public const string Setting = "ZENTETRO_DISPLAY";

        private const string DefaultValue = "1080x1920@420";

        public Display(int width, int height, double dpi)
        {
            Width = width;
            Height = height;
            Xdpi = dpi;
            Ydpi = dpi;
            Scale = dpi / 160;
        }

        public int Width { get; }

        public int Height { get; }

        public double Scale { get; }

        public double Xdpi { get; }

        public double Ydpi { get; }

        /// <summary>
        /// Reads the display from ZENTETRO_DISPLAY; a value not written WIDTHxHEIGHT@DPI throws.
        /// </summary>
        public static Display FromSetting()
        {
            var value = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrWhiteSpace(value))
            {
                value = DefaultValue;
            }

            var sizeAndDpi = value.Split('@');
            var size = sizeAndDpi[0].Split('x');
            if (sizeAndDpi.Length != 2 || size.Length != 2)
            {
                throw new FormatException($"{Setting} must be written WIDTHxHEIGHT@DPI, not '{value}'.");
            }

            return new Display(
                int.Parse(size[0], CultureInfo.InvariantCulture),
                int.Parse(size[1], CultureInfo.InvariantCulture),
                double.Parse(sizeAndDpi[1], CultureInfo.InvariantCulture));
        }
    }
}
